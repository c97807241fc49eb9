/*
 * Property-grid editor for choosing slope hatch codes. It opens as a modal editor, asks
 * SegmentDefAdding for a selection, stores the result in DiggerManager.CLCodeCollection and
 * mirrors it in the file at DiggerManager.CLFilePath, one code per line.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;

namespace Sylarel.Digger.SlopeHatch
{
    public class TSlopeHatchCodeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal only when there is an instance to edit; otherwise the base edit style applies.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
                
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            
            if (context != null && context.Instance != null && provider != null)
            {
                SegmentDefAdding segmentDefAdding = new SegmentDefAdding();

                // When the file exists, its lines are loaded first, so both the dialog and a
                // cancelled choice start from the saved codes. The file is then overwritten with
                // the result.
                if (File.Exists(DiggerManager.CLFilePath))
                {
                    DiggerManager.CLCodeCollection.Clear();

                    using (StreamReader sr = new StreamReader(DiggerManager.CLFilePath))
                    {
                        while (!sr.EndOfStream)
                        {
                            DiggerManager.CLCodeCollection.Add(sr.ReadLine());
                        }
                    }

                    DiggerManager.CLCodeCollection = segmentDefAdding.GetSegmentDefCodes();

                    using (StreamWriter sw = new StreamWriter(DiggerManager.CLFilePath, false))
                    {
                        foreach (var item in DiggerManager.CLCodeCollection)
                        {
                            sw.WriteLine(item.ToString());
                        }
                    }
                }

                else
                {
                    // With no file, the in-memory collection is used as the starting point, and a
                    // file is written only if the result holds at least one code.
                    DiggerManager.CLCodeCollection = segmentDefAdding.GetSegmentDefCodes();

                    if (DiggerManager.CLCodeCollection.Count > 0)
                    {
                        using (StreamWriter sw = new StreamWriter(DiggerManager.CLFilePath, true))
                        {
                            foreach (var item in DiggerManager.CLCodeCollection)
                            {
                                sw.WriteLine(item.ToString());
                            }
                        }
                    }
                }
            }

            // Whatever value came in is replaced by a new wrapper, and the base editor returns
            // that value as the edited result.
            value = new TSlopeHatchCodeWrapper();

            return base.EditValue(context, provider, value);
        }
    }
}
