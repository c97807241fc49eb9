/*
 * Plugs the digging module into the Sylarel host and drives DiggerManager through the host's
 * lifecycle. It registers ribbon commands, a select-all event callback and two command-line
 * commands. Ribbon clicks arrive at ncEvents.Execute, which checks the module short name, casts
 * the command number to cmdId, and calls the matching DiggerManager, Volume, SlopeHatch or Section
 * operation, passing a display name from getCmdSimpleName. The select-all callback sets the shared
 * static DiggerManager.useSelectAll flag. DiggerManager.Init runs after all modules load, and
 * DiggerManager.Free runs on close.
 */
using System;
using System.Runtime.InteropServices;
using Sylarel.Digger;
using Sylarel.Interop;
using Sylarel.Interop.Misc;
using Sylarel.Interop.Modules;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NcApiX;
using Sylarel.Interop.NMath;
using NETUtils;

namespace Sylarel.Modules
{
    public sealed class MainModule : SylarelModule
    {
        /// <summary>
        /// Static, so the command-line commands and parser syntaxes are registered only once per
        /// process, even if OnRegisterCommands runs again or on another instance.
        /// </summary>
        private static bool _OnRegisterCommands_inited;

        private string m_Name = Localizer.ml_string(12, "Excanet");
        private string m_Desc = Localizer.ml_string(13, "Excanet Modülü");

        /// <summary>
        /// The numeric values are the command numbers the ribbon passes to Execute, and the ribbon
        /// filter and SetMenuState refer to them, so changing one breaks that link; declaration
        /// order has no effect.
        /// </summary>
        private enum cmdId
        {
            ToGround = 1,

            ToGround_Segment=12,

            ParallelLimitZ = 2,

            ParallelDx = 3,

            ToLine = 4,

            Delete = 5,

            Apply = 6,

            BuildSection = 7,

            Vol= 8,

            ProcessSetting = 11,

            SlopeHatch=9,

            EditZ=10,

            ClearLayers = 13,

            AddSegmentName = 14,

            SectionSetting = 15
        }

        protected override void OnRegisterEvents(RegisterSylarelEventEventArgs e)
        {
            // The callback object is handed to the host for NEVT_SELECTALL events, with 0 as the
            // last argument.
            ncEvents.NcEventCallBack cb = new ncEvents.NcEventCallBack();
            SylarelApplication.Current.EventManager.ComObject.RegisterEventCallback(SylarelEventType.NEVT_SELECTALL.GetName(), cb, 0);
            base.OnRegisterEvents(e);
        }

        private class ncEvents : ISylarelOnCommand
        {
            private readonly string _shortModuleName;

            internal class NcEventCallBack : INCEventCallback, INCEventCallbackEx
            {
                /// <summary>
                /// Command 17 of module NC32_SEC is the only event source that turns select-all
                /// mode on.
                /// </summary>
                private int selectAllcommantId=17;

                private string selectAllModulName="NC32_SEC";

                public NcEventCallBack()
                {

                }

                public bool OnEvent(DelphiString name, DelphiBool before, IntPtr param, int handle)
                {
                    // Both host interfaces share one handler; the plain variant passes no specific
                    // object.
                    return OnEventEx(name, before, param, handle, null);
                }

                public bool OnEventEx(DelphiString name, DelphiBool before, IntPtr param, int handle, Interop.Misc.IInterface specificObject)
                {
                    // The host's param pointer is read as a TNCEventCommandRecord, so it must
                    // point to that structure's layout.
                    TNCEventCommandRecord commandRecord = (TNCEventCommandRecord)Marshal.PtrToStructure(
                                               param, typeof(TNCEventCommandRecord));

                    // The flag is reset on every other event, so it reflects only the latest one:
                    // command 17 from NC32_SEC sets it true, while command 17 from any other
                    // module sets it false.
                    if (commandRecord.CommandNo.Equals(selectAllcommantId) && commandRecord.ModuleName.ToString().Equals(selectAllModulName))
                    {
                        DiggerManager.useSelectAll = true;
                    }
                    else
                    {
                        DiggerManager.useSelectAll = false;
                    }
                    return true;
                }
            }

            public ncEvents(string shortModuleName)
            {
                _shortModuleName = shortModuleName;
            }

            //Ribbonda olan commantlar icin
            public SylarelResult Execute(string shortModuleName, int commandId)
            {
                // A call for another module's short name is rejected with nrError without running
                // anything.
                if (shortModuleName == _shortModuleName)
                {
                    // run reports failure only after an exception, which it has already shown to
                    // the user.
                    if (!run(commandId))
                        return SylarelResult.nrError;
                    return SylarelResult.nrOk;
                }
                else
                    return SylarelResult.nrError;

            }

            private bool run(int commandId)
            {
                cmdId cid;

                try
                {
                    // The cast does not validate, so a number outside cmdId, such as 16, reaches
                    // the default branch.
                    cid = (cmdId)commandId;

                    switch (cid)
                    {
                        case cmdId.Vol:
                            Digger.Volume.VolManager.CalculateVolume(getCmdSimpleName(cid), false);
                            return true;

                        case cmdId.SlopeHatch:
                            Digger.SlopeHatch.SlopeHatchManager.ApplySlopeHatch();
                            return true;

                        case cmdId.ParallelDx:
                            DiggerManager.ParallelParallelDx(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ParallelLimitZ:
                            DiggerManager.ParallelLimitZ(getCmdSimpleName(cid));
                            return true;

                        case cmdId.BuildSection:
                            Digger.Section.SectionManager.BuildSection(getCmdSimpleName(cid));
                            return true;

                        case cmdId.Apply:
                            DiggerManager.ApplySelected(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ProcessSetting:
                            DiggerManager.EditProcessSettings();
                            return true;

                        case cmdId.Delete:
                            DiggerManager.DeleteDef();
                            return true;

                        case cmdId.EditZ:
                            DiggerManager.EditZWithGUI(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ToGround:
                            // Command 1 opens the segment-based definition on other hosts but the
                            // point-based one on Sylarel 7.7; command 12 always opens the
                            // segment-based one.
                            if(!Shared.IsSylarel77)
                                DiggerManager.Define_DigToGround_WithGUI(getCmdSimpleName(cid));
                            else
                                DiggerManager.Define_DigPntBased_WithGUI(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ToGround_Segment:
                            DiggerManager.Define_DigToGround_WithGUI(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ToLine:
                            DiggerManager.Define_DigToLine_WithGUI(getCmdSimpleName(cid));
                            return true;

                        case cmdId.ClearLayers:
                            DiggerManager.ClearLayers(getCmdSimpleName(cid));
                            return true;

                        case cmdId.AddSegmentName:
                            // On hosts other than Sylarel 7.7 these two commands do nothing yet
                            // still report success.
                            if(Shared.IsSylarel77)
                                DiggerManager.AddRemoveSegmentDefinition();
                            return true;

                        case cmdId.SectionSetting:
                            if(Shared.IsSylarel77)
                                DiggerManager.ShowSlopeHatchCodes();
                            return true;

                        // This throw is caught by the catch below, so an unknown number shows a
                        // message and Execute returns nrError.
                        default: throw new ArgumentOutOfRangeException("commandId");

                    }
                }
                catch (Exception eee)
                {
                    // Any exception from the called operation is shown to the user and turned into
                    // false instead of reaching the host.
                    NETUtils.Shared.ShowMessage(eee);
                    return false;
                }
            }

        }

        /// <summary>
        /// Supplies the display name passed to most operations. Most names are localized resource
        /// IDs 2 to 11, the digging definitions use constants, and ClearLayers and AddSegmentName
        /// use fixed text.
        /// </summary>
        private static string getCmdSimpleName(cmdId id)
        {
            switch (id)
            {
                case cmdId.ToGround:
                    return Constants.CmdName_ToGround;
                case cmdId.ToGround_Segment:
                    return Constants.CmdName_ToGround_Segment;
                case cmdId.ParallelLimitZ:
                    return Localizer.ml_string(2, "Kota Uzat - Sabit Şev Açısı");
                case cmdId.ParallelDx:
                    return Localizer.ml_string(3, "Kota Uzat - Sabit Öteleme");
                case cmdId.ToLine:
                    return Constants.CmdName_ToLine;
                case cmdId.Delete:
                    return Localizer.ml_string(4, "Tanım Sil");
                case cmdId.Apply:
                    return Localizer.ml_string(6, "Uygula");
                case cmdId.BuildSection:
                    return Localizer.ml_string(7, "Enkesit Çiz");
                case cmdId.Vol:
                    return Localizer.ml_string(8, "Hacim Hesapla");
                case cmdId.ProcessSetting:
                    return Localizer.ml_string(9, "Ayarlar");
                case cmdId.SlopeHatch:
                    return Localizer.ml_string(10, "Şev Tara");
                case cmdId.EditZ:
                    return Localizer.ml_string(11, "Kot Düzenle");
                case cmdId.ClearLayers:
                    return "Uygulama Sonucunu Sil";
                case cmdId.AddSegmentName:
                    return "Tanım Adlarını Göster";
                default:
                    throw new ArgumentOutOfRangeException("id");
            }

        }

        /// <summary>
        /// This one value serves as the module name in OnCreate, the ribbon file name and ribbon
        /// module name, the short name that Execute matches, and the module in SetMenuState.
        /// </summary>
        private string m_LicenseName
        {
            get
            {
                return "NCDIGGER";
            }
        }

        protected override TModuleInfo OnCreate(ModuleInitEventArgs e)
        {
            // The description comes from localized resource 13, and Version is read from this
            // assembly.
            return new TModuleInfo
                {
                    Name = m_LicenseName,
                    Description = m_Desc,
                    Author = this.Author,
                    Version = GetType().Assembly.GetName().Version,
                    Date = new DateTime(2014, 2, 25),
                };
        }

        private uint DllInstance
        {
            get
            {
				// The module handle of this assembly is passed to the ribbon manager as a 32-bit
				// unsigned value.
				return (uint)Marshal.GetHINSTANCE(this.GetType().Module).ToInt32();
            }
        }

        protected override void OnRegisterMenuItems(RegisterMenuItemEventArgs e)
        {
            ISylarelRibbonManager rib = SylarelApplication.Current.GetInterfaceByName<ISylarelRibbonManager>();

            // Points to the ribbon definition file named after m_LicenseName, e.g. NCDIGGER.NCRIB,
            // in DiggerManager.ModuleDllPath.
            string Path = Digger.DiggerManager.ModuleDllPath + "\\{0}.NCRIB".FormatWith(m_LicenseName);

            // One handler serves every ribbon item of this module, and its short name must equal
            // the module name given to the ribbon manager.
            ncEvents ev = new ncEvents(m_LicenseName);

            string filter = "*";
            // Outside Sylarel 7.7 the filter hides ribbon items 12, 14 and 15, giving "*
            // -(12+14+15)"; those commands exist only on 7.7.
            if(!Shared.IsSylarel77)
                filter = "* -(" + ((int)cmdId.ToGround_Segment).ToString() + "+" + ((int)cmdId.AddSegmentName).ToString() + "+" + ((int)cmdId.SectionSetting).ToString() + ")";

            // The ribbon file is read with the filter, the DLL handle and the handler, and the
            // resulting item list is then registered with the same handler.
            IInterfaceListSafecall det = rib.GetRIBAsGUIDetailsList(Path,
                                m_LicenseName,
                                filter,
                                DllInstance, ev);

            rib.RegisterMenu(det, ev);

            base.OnRegisterMenuItems(e);
        }

        protected override bool OnAfterModulesLoaded(SylarelEventArgs e)
        {
            // Init must run before NETSurfExists is read below.
            Digger.DiggerManager.Init();

            // Without NETSurf, the slope hatch ribbon item (command 9) is disabled.
            if (!Digger.DiggerManager.NETSurfExists)
                Sylarel.Interop.SylarelInteropNcApiExtensions.SetMenuState((ISylarel)Sylarel.Interop.SylarelApplication.Current.Sylarel, m_LicenseName, ((int)cmdId.SlopeHatch).ToString(), false);

            return base.OnAfterModulesLoaded(e);
        }

        protected override bool OnClose()
        {
            // Frees DiggerManager state before the base close logic runs.
            Digger.DiggerManager.Free();
            return base.OnClose();
        }

        private bool modulesClosing_SylarelEventOccured(SylarelEventArgs e)
        {
            Digger.DiggerManager.Free();
            return true;
        }

        protected override void OnRegisterCommands(RegisterCommandEventArgs e)
        {
            if (!_OnRegisterCommands_inited)
            {
                // The flag is set before registering, so a second call skips registration.
                _OnRegisterCommands_inited = true;
            
                //Komut satiri icin
                e.Register(new SylarelCommandApplySur());
                e.Register(new SylarelCommandApplyLines());
                CommandManager.SylarelKomutSatiri.SylarelCommandParserFactory.SylarelCommandParser.GetSylarelCommandParser().RegisterSyntax(SylarelCommandApplySur.CommandParserSyntax);
                CommandManager.SylarelKomutSatiri.SylarelCommandParserFactory.SylarelCommandParser.GetSylarelCommandParser().RegisterSyntax(SylarelCommandApplyLines.CommandParserSyntax);
            }
            // The base handler runs on every call, including when registration is skipped.
            base.OnRegisterCommands(e);
        }
    }
}
