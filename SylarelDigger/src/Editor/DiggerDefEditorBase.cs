/*
 * Generic editor dialog for one or more digger definitions of type T. The constructor checks the
 * definition list and wires the form events. The first auto-size pass copies the main definition
 * into the controls and refreshes the highlights. Closing with OK writes the controls back into
 * the model, replaces the matching definitions in the project and saves it. Subclasses map model
 * to controls through the abstract hooks, and guard flags stop model2GUI and GUI2Model from
 * re-entering each other when control events fire during an update. The selection helpers hide the
 * dialog while the user picks objects in the host window, then change the definition list and
 * reshow the dialog after a delay.
 */
using MultiLang;
using NETUtils;
using NETUtils.API;
using NETUtils.GUI.Basic;
using NETUtils.GUI.Dialogs;
using NETUtils.GUI.Forms;
using NETUtils.Highlight;
using NETUtils.Threading;
using static NETUtils.SettingsNET;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using Sylarel.Surface;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sylarel.Digger.Editor
{
    internal abstract class DiggerDefEditorBase<T> : EditorBase where T : IDiggerDef
    {


        /// <summary>
        /// When false, the constructor rejects more than one definition, and SelectAdd_Click and
        /// SelectRemove_Click throw.
        /// </summary>
        protected abstract bool MultiDef { get; }
        protected abstract void OnInit();
        protected abstract void OnInitAfterShown();
        protected abstract void OnFree();
        protected abstract void On_model2GUI(T md);
        protected abstract void On_GUI2Model(T md);
        /// <summary>
        /// Factory passed to DiggerManager.SelectDefs_Add so that newly picked objects become
        /// definitions of the subclass's type.
        /// </summary>
        protected abstract DiggerManager.createDef CreateDef { get; }


        internal ISylarel nc;
        /// <summary>
        /// Both highlighters are created lazily on first access, and getActiveHis yields only the
        /// ones already created, so free disposes only highlighters that were actually built.
        /// </summary>
        NETHighlighter _hiActive = null;
        NETHighlighter _hiActiveOrange = null;
        internal NETHighlighter hiActive
        {
            get
            {
                if (_hiActive == null)
                    _hiActive = DiggerManager.GetNETHighlighter(HighlightType.DiggerActive, HiStyle.SolidBold);
                return _hiActive;
            }
        }
        internal NETHighlighter hiActiveOrange
        {
            get
            {
                if (_hiActiveOrange == null)
                    _hiActiveOrange = DiggerManager.GetNETHighlighter(HighlightType.DiggerActiveSub, HiStyle.Solid);
                return _hiActiveOrange;
            }
        }
        IEnumerable<NETHighlighter> getActiveHis()
        {
            if (_hiActive != null)
                yield return _hiActive;
            if (_hiActiveOrange != null)
                yield return _hiActiveOrange;
        }

        /// <summary>
        /// Index 0 is the main definition whose values drive the controls; free sets the list to
        /// null, so nothing that reads it should run after the form closes.
        /// </summary>
        internal List<T> _defs;
        /// <summary>
        /// Re-yields the definitions typed as IDiggerDef for APIs that take the base interface.
        /// </summary>
        IEnumerable<IDiggerDef> _defs_as_IDiggerDef
        {
            get
            {
                foreach (var item in _defs)
                    yield return item;
            }
        }

        internal T mainDef { get { return _defs[0]; } }

        /// <summary>
        /// In designer mode nothing is checked and _defs stays null, so the form can be created
        /// with no definitions.
        /// </summary>
        public DiggerDefEditorBase(string dlgCaption, params T[] defs)
        {
            if (!NETUtils.Shared.DesignMode)
            {
                if (defs.Length == 0)
                    throw new Exception("At least one definition is required!");
                if (!this.MultiDef && defs.Length > 1)
                    throw new Exception("Supports single definition!");

                _defs = defs.ToList();

                init(dlgCaption);
            }
        }

        /// <summary>
        /// The handlers are attached and nc is assigned before OnInit, so subclass initialization
        /// can already use nc; the caption is set last.
        /// </summary>
        void init(string dlgCaption)
        {
            this.FormClosed += _FormClosed;
            this.nc = SylarelApplication.Current.Sylarel;
            this.AutoStartSizeEnded += DiggerDefEditorBase_AutoStartSizeEnded;
            OnInit();
            this.Text = dlgCaption;
        }

        internal bool _model2GUI_IsActive = false;
        /// <summary>
        /// Runs once the form finishes its automatic start sizing: first a full model-to-GUI pass
        /// with highlight update, then the subclass's post-show hook.
        /// </summary>
        private void DiggerDefEditorBase_AutoStartSizeEnded(FormBase sender)
        {
            model2GUI(true);
            OnInitAfterShown();
        }

        /// <summary>
        /// Saves only when the dialog result is OK, but always calls free afterwards, which
        /// disposes the highlighters and drops the references.
        /// </summary>
        private void _FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                save();
            }
            free();
        }
        void free()
        {
            nc = null;
            _defs = null;
            foreach (var h in this.getActiveHis())
                h.Dispose();
            OnFree();
        }
        /// <summary>
        /// GUI2Model first pulls control values into the main definition. Then, in the first
        /// definition's project, every project definition whose name matches an edited one
        /// (case-insensitive, current culture) is removed, the edited ones are appended, and the
        /// project is saved; e.g. project A, B, C with edited b and D ends as A, C, b, D. The break
        /// stops after that first project, and the dialog is then refreshed from the model.
        /// </summary>
        void save()
        {
            GUI2Model();
            foreach (var md in this._defs)
            {
                //diğer tanımlar arasında oluşturdugu tanım varsa onu sil
                foreach (var item in md.Project.Defs.ToList())
                {
                    foreach (var item2 in this._defs)
                    {
                        if (item2.ObjName.Equals(item.ObjName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            md.Project.Defs.Remove(item);
                            break;
                        }
                    }
                }
                md.Project.Defs.AddRangeConv<IDiggerDef, T>(this._defs.ToArray());
                md.Project.SaveToNCZ(true);
                break;
            }
            model2GUI(true);
        }

        bool _GUI2Model_IsActive = false;

        /// <summary>
        /// Re-entrancy guard: while On_model2GUI sets control values, change handlers that call
        /// model2GUI again return at once; finally resets the flag even if the hook throws.
        /// </summary>
        internal protected void model2GUI(bool updatehighlight = true)
        {
            if (!_model2GUI_IsActive)
            {
                try
                {
                    _model2GUI_IsActive = true;
                    On_model2GUI(mainDef);
                    if (updatehighlight)
                        updateHighlight();
                }
                finally
                {
                    _model2GUI_IsActive = false;
                }
            }
        }
        /// <summary>
        /// Skipped while either update runs, so control events raised by model2GUI never write
        /// half-filled values back. After storing, the controls are re-read from the model without
        /// a highlight refresh.
        /// </summary>
        internal protected void GUI2Model()
        {
            if (!(_model2GUI_IsActive || _GUI2Model_IsActive))
            {
                try
                {
                    _GUI2Model_IsActive = true;
                    On_GUI2Model(mainDef);
                    model2GUI(false);
                }
                finally
                {
                    _GUI2Model_IsActive = false;
                }
            }
        }
        void updateHighlight()
        {
            OnUpdateHighlight();
        }

        /// <summary>
        /// Collects the paired objects of all edited definitions, counting pairs and tracking the
        /// lowest and highest Z over their base lines; e.g. base lines spanning 10–12 and 8–11 give
        /// Min Z 8 and Max Z 12. The plural caption is used for more than one pair, the label is
        /// cleared when none are found, and the highlighter is always reassigned so stale
        /// highlights are replaced.
        /// </summary>
        protected virtual void OnUpdateHighlight()
        {
            var ncos_active = new List<SylarelObjectEx>();

            var cnt = 0;
            double minZ = double.MaxValue, maxZ = double.MinValue;
            NETUtils.Geometry.NETPolyLine pl;
            foreach (var item in DiggerProject.FindPairs_ofDefs(this._defs_as_IDiggerDef.ToArray()))
            {
                cnt++;
                pl = NETUtils.Geometry.NETPolyLine.ToNETPolyLine(item.BaseLine, true);
                minZ = Math.Min(pl.MinZ, minZ);
                maxZ = Math.Max(pl.MaxZ, maxZ);
                ncos_active.AddRange(item.GetHighlightObjects());
            }
            if (cnt > 0)
            {
                var txt = cnt > 1 ? ml.ml_string(25, "Taban Geometrileri") : ml.ml_string(26, "Taban Geometrisi");
                this.lblInfo.Text = string.Format(txt + " - " + ml.ml_string(27, "Min Z") + ": <b>{0}</b> / " + ml.ml_string(28, "Maks Z") + ": <b>{1}</b>",
                                           minZ.ToString2(SylarelSensibilityType.Height),
                                           maxZ.ToString2(SylarelSensibilityType.Height));
            }
            else
            {
                this.lblInfo.Text = "";
            }
            this.hiActive.SetObjects(new object[] { ncos_active.ToArray() });
        }

        /// <summary>
        /// Current definition names are passed to the selection routine, each mapped to false, with
        /// a prompt that depends on whether the main definition is an area. Returned definitions
        /// are appended and shown, and finally reshows the dialog even if the selection throws.
        /// </summary>
        internal void SelectAdd_Click(bool acceptSameTypesWithoutAsking)
        {
            if (!this.MultiDef)
                throw new Exception("Not supported action");
            try
            {
                this.VisibleOff();
                var doldurlacak = new Dictionary<string, bool>();
                foreach (var item in this._defs)
                    doldurlacak.AddOrReplace(item.ObjName, false);

                var isarea = mainDef.IsArea();
                var msg = isarea ? ml.ml_string(29, "Tanıma eklenecek alanları seçin...") : ml.ml_string(30, "Tanıma eklenecek çizgileri seçin...");
                List<T> NewDefs = null;
                NewDefs = DiggerManager.SelectDefs_Add<T>(this.CreateDef, isarea,
                    doldurlacak, this.MultiDef, acceptSameTypesWithoutAsking,
                    msg, "");
                if (NewDefs.Count > 0)
                {
                    this._defs.AddRange(NewDefs);

                    model2GUI(true);
                }
                updateHighlight();
            }
            finally
            {
                VisibleOn();
            }
        }

        /// <summary>
        /// Hides the dialog and, by default, clicks 10 pixels inside the top-left corner of the
        /// host main window so that window takes the input for the coming selection.
        /// </summary>
        internal void VisibleOff(bool clickSylarel = true)
        {
            this.Visible = false;
            User32Lib.RECT rc = new User32Lib.RECT();
            if (clickSylarel)
            {
                User32Lib.GetWindowRect(Shared.SylarelMainFormHandle, ref rc);
                User32Lib.MouseLeftClick(new Point(rc.Left + 10, rc.Top + 10));
            }
        }
        /// <summary>
        /// Reshows the form after 500 ms through InvokeIfPossible, so the delayed callback can run
        /// off the UI thread.
        /// </summary>
        internal void VisibleOn()
        {
            NETUtils.Threading.Utils.SetTimeout(delegate
            {
                this.InvokeIfPossible(delegate
                {
                    this.Visible = true;
                });
            }, 500);

        }

        /// <summary>
        /// Removes definitions whose names exactly match the user's picks (ordinal,
        /// case-sensitive). If none remain, the user is asked: a return value of 1 restores the
        /// removed definitions, and any other value schedules the form to close after 500 ms on the
        /// UI thread instead of reshowing it.
        /// </summary>
        internal void SelectRemove_Click()
        {
            if (!this.MultiDef)
                throw new Exception("Not supported action");

            var kapat = false;
            try
            {
                this.VisibleOff();
                var md = mainDef;
                var doldurlacak = new Dictionary<string, bool>();
                foreach (var item in this._defs)
                    doldurlacak.AddOrReplace(item.ObjName, false);

                var isarea = mainDef.IsArea();
                var msg = isarea ? ml.ml_string(34, "Tanımı silinecek alanları seçin...") : ml.ml_string(35, "Tanımı silinecek çizgileri seçin...");
                var selectedNames = DiggerManager.SelectFrom(
                    msg, "",
                    doldurlacak);
                var silinenler = new List<T>();
                foreach (var item in selectedNames)
                {
                    foreach (var t in this._defs.ToList())
                    {
                        if (t.ObjName.Equals(item))
                        {
                            this._defs.Remove(t);
                            silinenler.Add(t);
                        }
                    }
                }
                if (this._defs.Count == 0 == true)
                {
                    if (NC_MessageExtensions.NC_GetMessage2(ml.ml_string(37, "Seçilmiş hiç geometri kalmadığı için editör kapatılacaktır."), new[] { ButtonType.OK, ButtonType.Cancel }) == 1)
                    {
                        this._defs.AddRange(silinenler);
                    }
                    else
                    {
                        kapat = true;
                        return;
                    }
                }
                model2GUI(true);

            }
            finally
            {
                if (!kapat)
                    VisibleOn();
                else
                    NETUtils.Threading.Utils.SetTimeout_OnUIThread(delegate { this.Close(); }, 500, true);
            }
        }

        /// <summary>
        /// Lets the user pick count objects accepted by acc while the dialog is hidden; finally
        /// refreshes the highlights and reshows the dialog whether the selection returns or throws.
        /// </summary>
        internal List<SylarelObjectEx> SelectLines_Click(string message, SylarelInteropExtensions.AccHandler acc, int count)
        {
            try
            {
                VisibleOff();

                return DiggerManager.SelectObjs_Count(message, count, acc);

            }
            finally
            {
                updateHighlight();
                VisibleOn();
            }
        }

        #region CbPllSt Helper
        //Düz					Flat
        //Yuvarlak            	Smoothed / Low Res
        //Yuvarlak            	Smoothed / Med Res
        //Yuvarlak            	Smoothed / High Res
        internal static void cbPllSt_init(DevExpress.XtraEditors.ComboBoxEdit cbPllSt)
        {

            // Only the flat and normal smooth styles are offered, and typing is disabled so the
            // value is always one of these items.
            cbPllSt.Properties.Items.Clear();
            cbPllSt.Properties.Items.Add(cbPllSt_getItemText(PllStyle.Flat));
            cbPllSt.Properties.Items.Add(cbPllSt_getItemText(PllStyle.Smooth_Normal));

            cbPllSt.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }
        /// <summary>
        /// Maps a style to its localized caption; cbPllSt_getSt maps caption text back by exact
        /// string comparison, and both throw NotImplementedException for anything unmatched.
        /// </summary>
        internal static string cbPllSt_getItemText(PllStyle st)
        {
            switch (st)
            {
                case PllStyle.Flat: return ml.ml_string(38, "Düz");
                case PllStyle.Smooth_Normal: return ml.ml_string(39, "Yuvarlak");
                case PllStyle.Smooth_High: return ml.ml_string(40, "Yuvarlak (Yüksek Detay)");
                case PllStyle.Smooth_Low: return ml.ml_string(41, "Yuvarlak (Düşük Detay)");
                default: throw new NotImplementedException();
            }
        }
        internal static PllStyle cbPllSt_getSt(string txt)
        {
            if (txt.Equals(ml.ml_string(38, "Düz"))) return PllStyle.Flat;
            else if (txt.Equals(ml.ml_string(39, "Yuvarlak"))) return PllStyle.Smooth_Normal;
            else if (txt.Equals(ml.ml_string(40, "Yuvarlak (Yüksek Detay)"))) return PllStyle.Smooth_High;
            else if (txt.Equals(ml.ml_string(148, "Yuvarlak (Düşük Detay)"))) return PllStyle.Smooth_Low;
            else throw new NotImplementedException();
        }
        #endregion
    }
}
