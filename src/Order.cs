/*
 * Plain data classes describe an order. Order carries header fields, its Visit and Patient, and
 * lists of observations, procedures and attached files. Names, addresses and coded values reuse
 * the shared ExtendedPersonName, Adresse and Code types. The only logic is Code.ToString and the
 * static Procedure.XMLPayload, which turns a run of sibling XML elements into a key-to-text
 * dictionary without touching any instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GALVOTIX.Communication
{
    public class Order
    {
        public string GALVOTIXVersion { get; set; }
        public string ISGOMVersion { get; set; }

        //OC - Order control (AnforderungA, AnforderungR, AnforderungP)
        //SC - Status change (Status)
        public string Guid { get; set; }
        /// <summary>
        /// Order, Procedure, Visit and Patient each carry their own ISGID, and nothing here links
        /// or checks them against each other.
        /// </summary>
        public string ISGID { get; set; }
        public string Control { get; set; }
        public string PlacerNo { get; set; }
        public string FillerNo { get; set; }
        /// <summary>
        /// DateTime properties are not nullable, so a value never assigned reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateTimeOfTransaction { get; set; }
        public ExtendedCompositeName EnteredBy { get; set; }
        public ExtendedCompositeName VerifiedBy { get; set; }
        public ExtendedCompositeName OrderingProvider { get; set; }
        public string CallBackPhoneNumber { get; set; }
        public DateTime EffectiveDate { get; set; }
        public string EnteringOrganization { get; set; }
        public string Status { get; set; }
        public DateTime CreationDate { get; set; }
        public string Comment { get; set; }
        public string KlinischeAngaben { get; set; }
        public string KlinischeFragestellung { get; set; }
        public string Diagnose { get; set; }
        public string FallReferenz { get; set; }
        public string Priority { get; set; }
        /// <summary>
        /// An int, so it reads as 0 when never set.
        /// </summary>
        public int Sequenznummer { get; set; }
        public string OrderingFacilityName { get; set; }
        public Adresse OrderingFacilityAddress { get; set; }
        public string OrderingFacilityPhoneNumber { get; set; }
        public Visit Visit { get; set; }
        public Patient Patient { get; set; }
        public string HL7 { get; set; }
        public string KisInfo { get; set; }
        /// <summary>
        /// The three lists start out empty, so items can be added without a null check, but the
        /// setters still allow them to be replaced with null.
        /// </summary>
        public List<Observation> ObservationList { get; set; } = new List<Observation>();
        public List<Procedure> ProcedureList { get; set; } = new List<Procedure>();
        public List<File> RelatedFiles { get; set; } = new List<File>();
    }

    /// <summary>
    /// SetID defaults to 0. The identifier, text and schema are kept as three separate strings
    /// rather than as a Code.
    /// </summary>
    public class Observation
    {
        public int SetID { get; set; }

        public string IDIdentifier { get; set; }
        public string IDText { get; set; }
        public string IDSchema { get; set; }

        public string SubID { get; set; }
        public string Value { get; set; }
    }

    public class Procedure
    {
        public string ISGID { get; set; }

        public int SetID { get; set; }

        public string UniversalServiceIdentifier { get; set; }

        public string ProcedureCode { get; set; }

        public string ProcedureCodeModifier { get; set; }

        public DateTime ObservationDate { get; set; }

        public string DangerCode { get; set; }

        public string SpecimenSource { get; set; }

        public string BodyRegion { get; set; }

        public string BodySiteModifier { get; set; }

        // Custom fields from Z-Segment.
        public string PlacerField1 { get; set; }

        public string PlacerField2 { get; set; }

        /// <summary>
        /// Wraps the input in a root element, loads it as XML and maps each top-level element name
        /// to its trimmed inner text. It does not set any Procedure property; it only returns the
        /// dictionary. A null input becomes "&lt;root&gt;&lt;/root&gt;" and yields an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<string, string> XMLPayload(string hl7)
        {
            Dictionary<string, string> pairs = null;
            try
            {

                // Parse Z-Segment as XMLDocument
                var xmlDoc = new XmlDocument();
                // Without the wrapper, two sibling elements such as "<Z2>a</Z2><Z3>b</Z3>" would
                // be a document with several roots, and LoadXml would throw.
                xmlDoc.LoadXml("<root>" + hl7 + "</root>");

                // Created only after LoadXml succeeds, so malformed input leaves pairs null and
                // the method returns null, not an empty dictionary.
                pairs = new Dictionary<string, string>();

                // Only element children of the root are visited, so top-level text or comments are
                // ignored. A nested element's InnerText joins all of its descendant text.
                foreach (XmlElement node in xmlDoc.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    string key = node.Name;               // e.g. Z2, Z3
                    string value = node.InnerText?.Trim(); // "CRP / Wert als Zahl"

                    // Repeated element names are merged in document order. For example, two Z2
                    // elements with "CRP" and "mg/l" give "CRP / mg/l".
                    if (pairs.TryGetValue(key, out var existing))
                    {
                        pairs[key] = existing + " / " + value;
                    }
                    else
                    {
                        pairs.Add(key, value);
                    }
                }

            }
            catch
            {
            }

            // If an exception is thrown after the dictionary was created, the entries gathered so
            // far are returned.
            return pairs;
        }

        public string FillerField1 { get; set; }

        public string FillerField2 { get; set; }

        /// <summary>
        /// Kept separately from Order.Priority, and no code here relates the two values.
        /// </summary>
        public string Priority { get; set; }
        public string Reason { get; set; }

        public int NumOfSamples { get; set; }
        public string Comment { get; set; }
        public string ServiceID { get; set; }
    }

    /// <summary>
    /// Gathers admission dates, ordering-physician details, insurance fields and several coded
    /// classifications of one visit in a single object.
    /// </summary>
    public class Visit
    {
        public string Guid { get; set; }
        public string ISGID { get; set; }
        //PID-18
        public string AccessionNo { get; set; }
        //PV1-44
        public DateTime AdmitDateTime { get; set; }
        //PV1-45
        public DateTime DischargeDateTime { get; set; }
        public string AddPatientId { get; set; }


        public string OrderPlacer { get; set; }
        public string OrderPlacerLANR { get; set; }
        public Adresse OrderPlacerAddress { get; set; }
        public string OrderPlacerBSNR { get; set; }

        public string AssignedPatientLocation { get; set; }
        public Code PatientClass { get; set; }
        public Code PatientType { get; set; }

        public Code PatientCharge { get; set; }

        public string InsurancePlanID { get; set; }
        public string InsuranceCompanyID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public Adresse InsuranceCompanyAddress { get; set; }
        public string InsuranceGroupNumber { get; set; }
        public string InsuranceGroupName { get; set; }

        public Code PlanType { get; set; }

        //IN1-16 Name of Insured
        public ExtendedPersonName NameOfInsured { get; set; }
        //IN1-17 Insureds Relationship to Patient
        public string InsuredsRelationshipToPatient { get; set; }
        //IN1-18 Insureds Date of Birth
        public DateTime InsuredsDateOfBirth { get; set; }
        //IN1-19 Insureds Address
        public Adresse InsuredsAddress { get; set; }
        //IN1-36 Policy Number
        public string InsuredsIDNumber { get; set; }

        public Code Ambulanzart { get; set; }

        public string BBAuftragsNummer { get; set; }

        /// <summary>
        /// Reads as DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime BBEinverstaendnisVon { get; set; }

        public string BBPseudoNummer { get; set; }

        public Code ServicingFacility { get; set; }
    }

    /// <summary>
    /// The same type is referenced by both Order and Data.
    /// </summary>
    public class Patient
    {
        public string ISGID { get; set; }

        //PID-2
        public string ClinicID { get; set; }

        //PID-5
        public ExtendedPersonName PatientName { get; set; }

        //PID-11
        public Adresse Adresse { get; set; }

        //PID-7
        public DateTime DateOfBirth { get; set; }

        //PID-6
        public ExtendedPersonName NameAtBirth { get; set; }

        //PID-29
        public DateTime DateOfDeath { get; set; }

        //PID-8
        public Code Gender { get; set; }
    }

    public class ExtendedPersonName
    {
        public string Surname { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Suffix { get; set; }
        public string Prefix { get; set; }
        public string Degree { get; set; }
    }

    /// <summary>
    /// Adds an ID number to the name parts. Order uses it for EnteredBy, VerifiedBy and
    /// OrderingProvider.
    /// </summary>
    public class ExtendedCompositeName : ExtendedPersonName
    {
        public string IDNumber { get; set; }
    }

    /// <summary>
    /// One address shape serves the patient, the ordering facility, the ordering physician, the
    /// insurer and the insured person.
    /// </summary>
    public class Adresse
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }

    public class Code
    {
        public string Value { get; set; }
        public string Meaning { get; set; }
        public string Schema { get; set; }

        /// <summary>
        /// For example, Value "M", Meaning "male" and Schema "X" give "M - male [X]". Null parts
        /// become empty text, so an empty Code prints " -  []".
        /// </summary>
        public override string ToString()
        {
            return $"{this.Value} - {this.Meaning} [{this.Schema}]";
        }
    }

    /// <summary>
    /// Inside this namespace the name File resolves to this class before any imported type, so
    /// System.IO.File would have to be written out in full here.
    /// </summary>
    public class File
    {
        public string Name { get; set; }
        public string MimeType { get; set; }
        public string Coding { get; set; }
        public string Data { get; set; }
    }

}
