/*
 * Builds a sample order around one Z-segment string from the command line, parses that string into
 * element-name/value pairs with Procedure.XMLPayload, and prints them. Then it prints the
 * patient's gender code. The order and data objects share the same patient and visit instances.
 */
using System;
using GALVOTIX.Communication;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // The Z-segment comes from args[0], so with no arguments only the usage line is
            // printed.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project example -- \"<Z2>CRP</Z2><Z3>Wert als Zahl</Z3>\"");
                return;
            }

            var patient = new Patient
            {
                PatientName = new ExtendedPersonName { Surname = "Mustermann", GivenName = "Max" },
                Gender = new Code { Value = "M", Meaning = "male", Schema = "HL70001" }
            };
            var visit = new Visit { AccessionNo = "4711" };
            var order = new Order { Patient = patient, Visit = visit };
            var data = new Data { Visit = visit, Patient = patient };

            var procedure = new Procedure { SetID = 1, PlacerField1 = args[0] };
            order.ProcedureList.Add(procedure);

            // A null result marks malformed XML; otherwise each pair prints as, for example, "Z2:
            // CRP".
            var pairs = Procedure.XMLPayload(procedure.PlacerField1);
            if (pairs == null)
            {
                Console.WriteLine("The Z-segment is not well-formed XML.");
            }
            else
            {
                foreach (var pair in pairs)
                {
                    Console.WriteLine(pair.Key + ": " + pair.Value);
                }
            }

            // Concatenation uses Code's ToString, giving "Gender: M - male [HL70001]".
            Console.WriteLine("Gender: " + data.Patient.Gender);
        }
    }
}
