/*
 * xUnit tests for three things: Order's list properties and unset defaults, Procedure.XMLPayload's
 * parsing rules, and Code's text format. Each test builds its inputs directly and compares them
 * with literal expected values.
 */
using System;
using System.Linq;
using Xunit;

namespace GALVOTIX.Communication.Tests
{
    public class OrderTests
    {
        [Fact]
        public void NewOrderTakesEntriesWithoutNullChecksAndDefaultsUnsetValues()
        {
            // The three lists accept entries straight after construction, and the fields left
            // unset keep their type defaults.
            var order = new Order { Patient = new Patient(), Visit = new Visit() };

            order.ObservationList.Add(new Observation { SetID = 1, Value = "5.2" });
            order.ProcedureList.Add(new Procedure { SetID = 1 });
            order.RelatedFiles.Add(new File { Name = "befund.pdf" });

            Assert.Single(order.ObservationList);
            Assert.Single(order.ProcedureList);
            Assert.Single(order.RelatedFiles);
            Assert.Equal(0, order.Sequenznummer);
            Assert.Equal(DateTime.MinValue, order.DateTimeOfTransaction);
        }

        [Fact]
        public void XMLPayloadGivesOneTrimmedPairPerElement()
        {
            // Whitespace around " CRP " is trimmed, and each element name becomes one key.
            var pairs = Procedure.XMLPayload("<Z2> CRP </Z2><Z3>Wert als Zahl</Z3>");

            Assert.Equal("CRP", pairs["Z2"]);
            Assert.Equal("Wert als Zahl", pairs["Z3"]);
            Assert.Equal(2, pairs.Count);
        }

        /// <summary>
        /// The rows show five rules. Repeated elements join their values with " / ", and nested
        /// markup contributes only its text. Text and comments outside elements are skipped, and
        /// prefixed names stay as written. With no elements the result is empty, and an unclosed
        /// element gives null.
        /// </summary>
        [Theory]
        [InlineData("<Z2>A</Z2><Z2>B</Z2>", "Z2=A / B")]
        [InlineData("<Z2><b>CRP</b> Wert</Z2>", "Z2=CRP Wert")]
        [InlineData("text<!-- note --><Z2>A</Z2>", "Z2=A")]
        [InlineData("<z:Z2 xmlns:z=\"urn:z\">A</z:Z2>", "z:Z2=A")]
        [InlineData("only text", "")]
        [InlineData("<Z2>A", null)]
        public void XMLPayloadFollowsItsRules(string hl7, string expected)
        {
            var pairs = Procedure.XMLPayload(hl7);

            // Pairs are joined as "key=value;..." so that null stays distinct from an empty
            // result.
            Assert.Equal(expected, pairs == null ? null : string.Join(";", pairs.Select(p => p.Key + "=" + p.Value)));
        }

        [Fact]
        public void CodeFormatsValueMeaningAndSchema()
        {
            var code = new Code { Value = "M", Meaning = "male", Schema = "HL70001" };

            // The format is Value - Meaning [Schema].
            Assert.Equal("M - male [HL70001]", code.ToString());
        }
    }
}
