// Stand-in for the host's surface module: edit the Z of picked objects (own code written from the module's calls).
using System.Linq;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using Sylarel.Interop.Extensions.StringLi;
using NETUtils;

namespace Sylarel.Surface.EditZ
{
    public static class EditZManager
    {
        /// <summary>0: set the new Z, 1: add the difference (the dialog's default, kept between runs).</summary>
        public static int Mode { get; set; }
        public static double Value { get; set; }

        /// <summary>Picks objects (host selection), asks for a new Z or a difference, writes every point's Z back.</summary>
        public static void EditZWithGUI(string caption, uint helpCode, string moduleName)
        {
            var nc = SylarelApplication.Current.Sylarel;
            var objs = nc.SelectACC("Z değeri değiştirilecek objeleri seçin...", CaseSets.AllOfThem2(), null, null, null);
            if (objs.Count == 0) return;
            var zs = objs.SelectMany(o => o.GetAsPLine2(true).Points).Select(c => c.Z).ToList();
            var dlg = new SylarelDialog();
            dlg.SetHelpCode(moduleName, (int)helpCode);
            dlg.SetCaption(caption);
            dlg.SetHeader("Z Düzenle");
            dlg.PutPrompt($"Seçilen obje: {objs.Count} - Min Z:{zs.Min():0.00}, Maks Z:{zs.Max():0.00}");
            int mode = Mode; double v = Value;
            dlg.GetCombo("Yöntem:", ref mode, "Yeni Z|Z Farkı");
            dlg.GetFloat("Değer:", ref v, NETUtils.SettingsNET.SylarelSensibilityType.sens100);
            if (!dlg.ShowModal()) return;
            Mode = mode; Value = v;
            Coor f(Coor c) => new Coor(c.X, c.Y, mode == 0 ? v : c.Z + v);
            using (nc.BeginUndoBlock2())
                foreach (var ex in objs)
                {
                    var o = ex.O;
                    o.P1 = f(o.P1); o.P2 = f(o.P2); o.P3 = f(o.P3);
                    PPLineType p = null;
                    if (ex.P != null && o.Kind == ObjKind.PLine) { p = ex.P.Copy(); p.Points = p.Points.Select(f).ToList(); p.Is3D = true; }
                    ex.BackRef.PutObject(ref o, p);
                }
            nc.Regen2();
            $"{objs.Count} objenin Z değeri değiştirildi.".NC_Message(NC_MessageType.Information);
        }
    }
}
