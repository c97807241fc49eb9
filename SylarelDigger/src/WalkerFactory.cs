/*
 * Runs at most one selection walker at a time, which highlights acceptable objects under the
 * cursor while auto-snapping is suspended. BeginSelectWalkerBlock returns the walker itself as the
 * disposable that ends the block. A nested call gets a do-nothing disposer, so only the outermost
 * dispose stops the walker.
 */
using NETUtils;
using NETUtils.Geometry;
using NETUtils.Graph;
using Sylarel.Interop;
using Sylarel.Interop.NcApi;
using Sylarel.Interop.NMath;
using NETUtils.Highlight;
using NETUtils.Threading;
using NETUtils.Utils;
using System;

namespace Sylarel.Digger
{
    internal static class WalkerFactory
    {
        static DiggerSelectionWalker _activeSel;
        internal static IDisposable BeginSelectWalkerBlock()
        {
            if (_activeSel != null)
                return new DummyDisposer();
            _activeSel = new DiggerSelectionWalker();
            return _activeSel;
        }

        class DiggerSelectionWalker : ISylarelWalker, IDisposable
        {
            ISylarel nc;
            NETHighlighter hi;

            IDisposable suspender;
            internal DiggerSelectionWalker()
            {
                this.nc = SylarelApplication.Current.Sylarel;
                // Auto-snapping stays suspended until Dispose releases this block.
                this.suspender = this.nc.BeginAutoSnapperSuspendBlock(AutoSnapSuspendMode.SuspendEngine);
                this.hi = NETHighlighter.Create(NETUtils.Highlight.HiStyle.HiStyle_DashDot_Aci, this.nc.GetAutoSnapperHighlightColor());
                this.startWalking();
            }
            void startWalking()
            {
                // Registration is delayed by 100 ms and run on the UI thread; a walker disposed
                // meanwhile (its highlighter is gone) is not registered.
                NETUtils.Threading.Utils.SetTimeout_OnUIThread(() => { if (this.hi != null) this.nc.CWalker.SetExtraWalker(this); }, 100, true);
            }

            public void Dispose()
            {
                var nc = SylarelApplication.Current.Sylarel;
                // Unregisters the walker and resumes snapping. It also clears the static slot so
                // the next block can start a new walker.
                nc.CWalker.SetExtraWalker(null);
                if (this.suspender != null)
                    this.suspender.Dispose();
                _activeSel = null;
                nc = null;
                this.hi.Dispose();
                this.hi = null;
            }

            public string Info(ref Coor cNew)
            {
                return "";
            }

            public void Walk(ref Coor cNew)
            {
                // Each cursor move replaces the highlighted set with the objects under the cursor
                // that pass the name set and the acceptor.
                this.hi.SetObjects(this.nc.GetObjectsUnderWalker2(cNew, DiggerManager.DefaultObjNameCaseSet(), false, DiggerManager.ObjAcceptor, false, true));
            }
        }
    }
}
