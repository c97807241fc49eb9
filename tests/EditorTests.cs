/*
 * Drives the definition editors by input scripts: picks by name or point, "set control=value",
 * "click" and ok or cancel, under ribbon items "1" and "4" or the EditDef call. The saved result
 * is read back from the drawing's NCDIGGER property. Defs parses that property into one XML
 * definition per object name, and Cuts pulls one cut text from each sub-definition or station
 * element. Most tests check which texts landed in which definition and which object or segment
 * they belong to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The three definition editors, driven through their windows, and EditDef.</summary>
    public class EditorTests : IClassFixture<TwoDefinitions>
    {
        /// <summary>
        /// A1 (40..60) and B1 (70..80) are areas with floors at Z 8, and the unnamed SINIR outline
        /// at 65..85 surrounds B1.
        /// </summary>
        const string Areas = TwoDefinitions.Terrain + "pline YOL name=A1 closed : 40,40,8 60,40,8 60,60,8 40,60,8\npline YOL name=B1 closed : 70,70,8 80,70,8 80,80,8 70,80,8\n" +
            "pline SINIR closed : 65,65,0 85,65,0 85,85,0 65,85,0\n";
        const string Lines = TwoDefinitions.Terrain + "pline YOL name=L1 : 10,10,8 30,10,8\npline YOL name=T1 : 10,20,12 30,20,12\n";
        /// <summary>
        /// Passed to the runner in place of a ribbon number, so the run goes through EditDef rather
        /// than a ribbon item.
        /// </summary>
        const string EditDef = "call Sylarel.Digger.DiggerManager.EditDef Düzenle";
        readonly TwoDefinitions defs;
        public EditorTests(TwoDefinitions defs) { this.defs = defs; }

        /// <summary>The definitions in the drawing's NCDIGGER property, by object name.</summary>
        static Dictionary<string, XElement> Defs(string drawing)
        {
            var p = drawing.Split('\n').FirstOrDefault(l => l.StartsWith("prop NCDIGGER "));
            // Without the property the result is empty, which ToLine_Cancel_SavesNothing relies
            // on.
            if (p == null) return new Dictionary<string, XElement>();
            // 14 is the length of "prop NCDIGGER ". The escaped line breaks and backslashes are
            // restored before parsing.
            var x = XDocument.Parse(p.Substring(14).Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\\\", "\\"));
            // Each string holds a kind prefix, such as the DefPntBased| counted below, before the
            // first '|'. The rest is the definition XML. ToDictionary throws if two entries share
            // an ObjName.
            return x.Descendants("string").Select(s => XElement.Parse(s.Value.Substring(s.Value.IndexOf('|') + 1))).ToDictionary(e => (string)e.Element("ObjName"));
        }
        /// <summary>
        /// Returns Cut_LeftOut for every element named det in document order, null where one lacks
        /// it.
        /// </summary>
        static string[] Cuts(XElement def, string det) => def.Descendants(det).Select(d => (string)d.Element("Cut_LeftOut")).ToArray();

        [Fact]
        public void ToGround_OnTwoAreas_SavesTypedAndChosenTexts_AndASubDefinitionOnThePickedSegment()
        {
            // Both areas are edited together. The typed text goes to btnCutRight and a listed text
            // is chosen for btnCutLeft. The new sub-definition is placed at 50,39, beside A1's
            // bottom segment.
            var d = Defs(new HostRunner().Run(Areas, "A1\nB1\nset btnCutRight=2,2,KY\nclick btnCutLeft.Button0\n" +
                "Yarma/Toprak/Hendek + şev 1:1 = 1,D,HN;0.5,0,HN;50@45D,KY\nclick tsNewSubItem\n50,39\nset btnCutRight=3,3,KY\nok\n", "1").Drawing);
            // btnCutRight is saved as Cut_LeftOut, for both selected objects.
            Assert.Equal("2,2,KY", (string)d["A1"].Element("MainDef").Element("Cut_LeftOut"));
            Assert.Equal("2,2,KY", (string)d["B1"].Element("MainDef").Element("Cut_LeftOut"));
            // The chosen list text is saved as Cut_RightIn with its D written as -2.
            Assert.Equal("1,-2,HN;0.5,0,HN;50@45D,KY", (string)d["B1"].Element("MainDef").Element("Cut_RightIn"));
            Assert.Equal(new[] { "3,3,KY" }, Cuts(d["A1"], "ToGroundSubDetails"));
            // The bottom segment from 40,40 to 60,40 is A1's first, so its index is 0.
            Assert.Equal("0", (string)d["A1"].Descendants("SegmentIndex").Single());
            Assert.Empty(d["B1"].Descendants("ToGroundSubDetails"));
        }

        [Fact]
        public void ToGround_SubDefinitions_ForSeveralSegments_PasteKeepsTheSegment_DeleteRemovesOne()
        {
            // Several sub-definitions are created from one pick, one is edited and copied, pasted
            // into another and a fourth is deleted. The flat style and sampling distance are set
            // in the same session.
            var d = Defs(new HostRunner().Run(Areas, "A1\nB1\nclick tsNewSubItemMulti\n67,67\nset listBoxDef=1\nset btnCutRight=4,4,KY\nclick tsCopy\n" +
                "set listBoxDef=2\nclick tsPaste\nset listBoxDef=4\nclick tsDelete\nset cbPllSt=Düz\nset spinSampDist=2.5\nok\n", "--v77", "12").Drawing);
            // Three remain, on segments 0 to 2. Two carry the edited 4,4,KY and one keeps the
            // default 1,1,KY.
            Assert.Equal(new[] { "0", "1", "2" }, d["B1"].Descendants("SegmentIndex").Select(s => s.Value));
            Assert.Equal(new[] { "4,4,KY", "4,4,KY", "1,1,KY" }, Cuts(d["B1"], "ToGroundSubDetails"));
            // The Düz choice is stored as Flat.
            Assert.Equal("Flat", (string)d["A1"].Element("PllStyle"));
            Assert.Equal("2.5", (string)d["B1"].Element("SamplingDist"));
        }

        [Fact]
        public void ToGround_PickOfAnotherKind_Asks_YesToAllReplacesTheRestWithoutAsking()
        {
            // The fixture's areas already hold definitions of the other kind, so picking A1 asks
            // first. yesToAll then lets B1 be replaced without a second question.
            var h = new HostRunner().Run(defs.Drawing, "A1\nyesToAll\nB1\nok\n", "--v77", "1");
            Assert.Single(Regex.Matches(h.Output, "tanımı yapılmış. Değiştirmek istiyor musunuz"));
            // Both saved entries now carry the DefPntBased prefix.
            Assert.Equal(2, Regex.Matches(h.Drawing, "DefPntBased\\|").Count);
        }

        [Fact]
        public void ToGround_MainAndSubSelected_WithTheSubFocused_EditsTheSubOnly()
        {
            // 1|0 selects the main and the sub-definition together with the sub focused, so the
            // cut text goes to the sub only.
            var d = Defs(new HostRunner().Run(Areas, "A1\n\nclick tsNewSubItem\n50,39\nset listBoxDef=1|0\nset btnCutRight=2,1,KY\nok\n", "1").Drawing);
            Assert.Equal("1,1,KY", (string)d["A1"].Element("MainDef").Element("Cut_LeftOut"));
            Assert.Equal(new[] { "2,1,KY" }, Cuts(d["A1"], "ToGroundSubDetails"));
        }

        [Fact]
        public void PntBased_WithNothingSelected_RepaintsChoosesAndAddsAnObjectAndAPoint()
        {
            // Clears the selection between steps and then paints, adds an object, moves and adds a
            // point. Each should work with nothing selected, without throwing.
            var h = new HostRunner().Run(Areas, "A1\n\nset listBoxDef=-1\nwait 300\nclick btnCutLeft.Button0\n0\nclick lblLink_SelectAdd\nB1\nwait 300\n" +
                "set listBoxDef=-1\nclick tsMovePnt\nclick lblLink_ApplyStyleToOtherObjs\nclick lblLink_NewPnt\n60,50\nwait 300\nok\n", "--v77", "1");
            Assert.DoesNotContain("[exception]", h.Output);
            Assert.DoesNotContain("NullReferenceException", h.Output);
            var d = Defs(h.Drawing);
            Assert.Equal(new[] { "A1", "B1" }, d.Keys);
            // A1 starts at 40,40, and the point 60,50 lies 20 m along the first side plus 10 m up
            // the second, so 30.
            Assert.Equal(new[] { "0", "30" }, d["A1"].Descendants("DistToStart2D").Select(s => s.Value));
        }

        [Fact]
        public void PntBased_SecondStationWithAnotherCutText_IsSavedBesideTheFirst()
        {
            // The new station at 60,50 gets its own cut text while the first keeps the default.
            var d = Defs(new HostRunner().Run(Areas, "A1\n\nclick lblLink_NewPnt\n60,50\nset btnCutRight=2,2,KY\nok\n", "--v77", "1").Drawing);
            Assert.Equal(new[] { "1,1,KY", "2,2,KY" }, Cuts(d["A1"], "PntBasedDetails"));
            Assert.Equal(new[] { "0", "30" }, d["A1"].Descendants("DistToStart2D").Select(s => s.Value));
        }

        [Fact]
        public void PntBased_MovePaste_ApplyStyleToOthers_AndRename()
        {
            // The copied station is pasted onto B1 and moved to 80,75, the flat style is spread to
            // the other object, and B1 is renamed to B2.
            var h = new HostRunner().Run(Areas, "A1\nB1\nset btnCutRight=2,2,KY\nclick tsCopy\nset listBoxDef=1\nclick tsPaste\nclick tsMovePnt\n80,75\n" +
                "set cbPllSt=Düz\nclick lblLink_ApplyStyleToOtherObjs\nclick lblLink_RenameObj\nB2\nok\nok\n", "--v77", "1");
            var d = Defs(h.Drawing);
            Assert.Contains("pline YOL name=B2 closed", h.Drawing);
            Assert.Equal(new[] { "2,2,KY" }, Cuts(d["B2"], "PntBasedDetails"));
            // From B1's start at 70,70, 80,75 is 10 m along the first side plus 5 m up the second:
            // 15.
            Assert.Equal("15", d["B2"].Descendants("DistToStart2D").Single().Value);
            // Both definitions are Flat after the style was applied to the other object.
            Assert.Equal(new[] { "Flat", "Flat" }, d.Values.Select(e => (string)e.Element("PllStyle")));
        }

        [Fact]
        public void ToLine_SavesTargetGradeAndSampling_RefusesASecondEditor_AndEditDefReopensIt()
        {
            // "run 4" starts item 4 again while its editor is open, before ok saves L1 with T1 as
            // its target.
            var h = new HostRunner().Run(Lines, "L1\nclick lblSelect\nT1\nset checkEdit1=true\nset checkEditGradeOut=false\nset spinSampDist=3\nset cbHelperLines=YOL\nrun 4\nok\n", "4");
            // The pick prompt appears once, so the second start did not open another picking
            // session.
            Assert.Single(Regex.Matches(h.Output, "select: Çizgi veya alan seçin"));
            var l1 = Defs(h.Drawing)["L1"];
            Assert.Equal(new[] { "T1", "true", "false", "3", "YOL" }, new[] { "ToObjName", "GradeIn", "GradeOut", "SamplingDist", "HelperLinesLayerFiler" }.Select(n => (string)l1.Element(n)));
            // EditDef reopens L1's saved definition. Only the sampling distance changes and the
            // other saved fields stay as they were.
            h.Then("L1\nset spinSampDist=4\nok\n", EditDef);
            l1 = Defs(h.Drawing)["L1"];
            Assert.Equal(new[] { "T1", "true", "false", "4" }, new[] { "ToObjName", "GradeIn", "GradeOut", "SamplingDist" }.Select(n => (string)l1.Element(n)));
        }

        [Fact]
        public void ToLine_Cancel_SavesNothing()
        {
            // Cancel after choosing the target leaves the drawing without an NCDIGGER property.
            var h = new HostRunner().Run(Lines, "L1\nclick lblSelect\nT1\ncancel\n", "4");
            Assert.Empty(Defs(h.Drawing));
        }

        [Fact]
        public void EditDef_SameDefinitionOnTwoObjects_AsksAllOrPicked()
        {
            // A1 and B1 share the same definition, so EditDef asks. Answer 1 edits only the picked
            // B1.
            var h = new HostRunner().Run(defs.Drawing, "B1\n1\nset btnCutRight=5,5,KY\nok\n", EditDef);
            Assert.Contains("aynısı 2 nesnede kullanılmış", h.Output);
            var d = Defs(h.Drawing);
            Assert.Equal(new[] { "1,1,KY", "5,5,KY" }, new[] { "A1", "B1" }.Select(n => (string)d[n].Element("MainDef").Element("Cut_LeftOut")));
            // A1 is edited next; B1 keeps its default fill text 1.5,-1,KD and its earlier 5,5,KY
            // cut.
            d = Defs(h.Then("A1\nset btnFillRight=2,-2,KD\nok\n", EditDef).Drawing);
            Assert.Equal(new[] { "2,-2,KD", "1.5,-1,KD" }, new[] { "A1", "B1" }.Select(n => (string)d[n].Element("MainDef").Element("Fill_LeftOut")));
            Assert.Equal("5,5,KY", (string)d["B1"].Element("MainDef").Element("Cut_LeftOut"));
        }
    }
}
