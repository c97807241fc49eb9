/*
 * Collects the detail codes used by the digger definitions of the active project and lets the user
 * pick from them in a check-list dialog. GetSegmentDefCodes walks every pair. For a to-ground
 * definition it reads the platform, cut and fill definitions of its main definition; for a
 * point-based definition it reads those of each detail set. Each code is kept once, in first-seen
 * order. The method returns either the user's selection or DiggerManager.CLCodeCollection as it
 * stood.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sylarel.Surface;
using Sylarel.Interop;
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Geometry.Relative;
using Sylarel.Digger.PntBased;
using Sylarel.Digger.ToGround;
using System.Windows.Forms;

namespace Sylarel.Digger.SlopeHatch
{
    public class SegmentDefAdding
    {
        /// <summary>
        /// Returns DiggerManager.CLCodeCollection unchanged when the project has no pairs or the
        /// dialog is not confirmed, and otherwise the checked codes. The current collection is also
        /// passed to the dialog alongside the codes found.
        /// </summary>
        public List<object> GetSegmentDefCodes()
        {
            List<object> detailList = new List<object>();
            List<object> selectionList = new List<object>();
            
            DiggerProject project = DiggerProject.ReadFromActiveNCZ();
            var pairs = project.FindPairs().ToList();

            // With no pairs, no dialog is shown at all.
            if (pairs.Count == 0) { return DiggerManager.CLCodeCollection; } 

            foreach (DiggerPair item in pairs)
            {
                // Pairs whose definition is neither to-ground nor point-based add no codes.
                DiggerDef_ToGround DiggerDefToGround = item.Def as DiggerDef_ToGround;

                if (DiggerDefToGround != null)
                {
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.PlatformDefinition_LeftOut.Details)
                    {
                        // Codes are held as objects and compared with Contains, so a code already
                        // seen in an earlier definition or pair is not added again, and the list
                        // keeps first-seen order.
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.PlatformDefinition_RightIn.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.CutDefinition_LeftOut.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.CutDefinition_RightIn.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.FillDefinition_LeftOut.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.FillDefinition_RightIn.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.PlatformDefinition_LeftOut.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                    foreach (IRelativeDetail detail in DiggerDefToGround.MainDef.PlatformDefinition_LeftOut.Details)
                    {
                        if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                    }
                }

                // Reached only for pairs that are not to-ground, so each pair is read through just
                // one definition type.
                if (DiggerDefToGround == null)
                {
                    DiggerDef_PntBased DiggerDefPnt = item.Def as DiggerDef_PntBased;
                    if (DiggerDefPnt != null)
                    {
                        // A point-based definition holds several detail sets, and the codes from
                        // all of them go into the same list.
                        foreach (var det in DiggerDefPnt.Dets)
                        {
                            foreach (IRelativeDetail detail in det.CutDefinition_LeftOut.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                            foreach (IRelativeDetail detail in det.CutDefinition_RightIn.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                            foreach (IRelativeDetail detail in det.FillDefinition_LeftOut.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                            foreach (IRelativeDetail detail in det.FillDefinition_RightIn.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                            foreach (IRelativeDetail detail in det.PlatformDefinition_LeftOut.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                            foreach (IRelativeDetail detail in det.PlatformDefinition_RightIn.Details)
                            {
                                if (!detailList.Contains(detail.Code)) { detailList.Add(detail.Code); }
                            }
                        }
                    }
                }
            }

            // The dialog receives the codes found and the current collection and fills
            // selectionList through ref. Its return value tells whether the choice was confirmed.
            Boolean IsSelectedChecked = NETUtils.GUI.HelperForms.CheckListForm.ShowSelectionDialog(SylarelApplication.MainWindow.Handle.ToInt32(), detailList, DiggerManager.CLCodeCollection, "Projede Yer Alan Tanımlar", ref selectionList);


            // Cancelling keeps the previous collection instead of returning an empty selection.
            if (IsSelectedChecked == false)
            {

                return DiggerManager.CLCodeCollection;
            }
            else
            {
                return selectionList;
            }
            
        }
    }

   
}
