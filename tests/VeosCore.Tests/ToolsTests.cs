/*
 * Tests several small helpers: tolerant double comparison, culture-independent formatting, reading
 * a trimmed label from an optional XML file, DelayProcessingViewer and HookParametersBase. The
 * viewer tests use wait handles because its IsProcessingChanged event arrives after a delay rather
 * than during the call. They also check how Begin, End, Pause, Resume, Dispose and IsEnabled
 * interact.
 */
using System;
using System.Globalization;
using System.Threading;
using torneTec.Veos.Libraries.VeosCore.Extensions;
using torneTec.Veos.Libraries.VeosCore.Tools;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// This is only an upper bound on waiting. A passing wait returns as soon as its event is
        /// set, so slow machines get time without slowing fast ones.
        /// </summary>
        private static readonly TimeSpan Generous = TimeSpan.FromSeconds(10);

        [Fact]
        public void DoublesEqualTreatsNaNAndInfinitiesBySign()
        {
            // Unlike `==`, NaN compares equal to NaN.
            Assert.True(DataTypesHelper.DoublesEqual(double.NaN, double.NaN));
            Assert.True(DataTypesHelper.DoublesEqual(double.PositiveInfinity, double.PositiveInfinity));
            Assert.True(DataTypesHelper.DoublesEqual(double.NegativeInfinity, double.NegativeInfinity));
            // Infinities match only when they have the same sign.
            Assert.False(DataTypesHelper.DoublesEqual(double.PositiveInfinity, double.NegativeInfinity));
            Assert.False(DataTypesHelper.DoublesEqual(double.NaN, 1.0));
            // 0.1 + 0.2 - 0.3 comes out near 5.55e-17 rather than 0, and that lies within the
            // tolerance of 5e-17.
            Assert.True(DataTypesHelper.DoublesEqual(0.1 + 0.2 - 0.3, 5e-17));
            Assert.False(DataTypesHelper.DoublesEqual(1.0, 1.5));
            // 1.1 + 2.2 evaluates to 3.3000000000000003, which the tolerance treats as 3.3.
            Assert.True(DataTypesHelper.DoublesEqual(1.1 + 2.2, 3.3));
        }

        [Fact]
        public void FormatInvariantIgnoresTheCurrentCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE uses a decimal comma, so any use of the current culture would produce
                // "1,5".
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                Assert.Equal("1.5 x", "{0} {1}".FormatInvariant(1.5, "x"));
            }
            finally
            {
                // The culture is restored even on failure so that later code on this thread
                // formats normally.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ProductLabelIsReadWhenPresentAndNotBlank()
        {
            using (var folder = new TempFolder())
            {
                var label = "unchanged";
                // With no VeosPreReleaseInfo.xml in the folder, the result is false.
                Assert.False(ProductLabelHelper.TryGetLabel(folder.Path, ref label));

                folder.File("VeosPreReleaseInfo.xml", "<Info Label=\"  \" />");
                // A label made only of whitespace counts as absent.
                Assert.False(ProductLabelHelper.TryGetLabel(folder.Path, ref label));

                folder.File("VeosPreReleaseInfo.xml", "<Info Label=\" Beta 2 \" />");
                Assert.True(ProductLabelHelper.TryGetLabel(folder.Path, ref label));
                // Surrounding spaces are trimmed from the label before it is returned.
                Assert.Equal("Beta 2", label);

                folder.File("VeosPreReleaseInfo.xml", "<Info");
                // Malformed XML gives false instead of an exception.
                Assert.False(ProductLabelHelper.TryGetLabel(folder.Path, ref label));
            }
        }

        [Fact]
        public void NewViewerShowsProcessingAfterTheDelayUntilEnd()
        {
            using (var viewer = new DelayProcessingViewer(20))
            using (var changed = new AutoResetEvent(false))
            using (var actionChanged = new AutoResetEvent(false))
            {
                viewer.IsProcessingChanged += (sender, e) => changed.Set();
                viewer.CurrentActionChanged += (sender, e) => actionChanged.Set();

                // Begin raises CurrentActionChanged during the call, so WaitOne(0) finds it
                // already set. IsProcessingChanged arrives only after the delay.
                viewer.Begin("Load");
                Assert.True(actionChanged.WaitOne(0));
                Assert.True(changed.WaitOne(Generous));
                Assert.True(viewer.IsProcessing);
                Assert.Equal("Load", viewer.CurrentAction);

                viewer.End();
                // End raises CurrentActionChanged again, clears the action and turns processing
                // off.
                Assert.True(actionChanged.WaitOne(Generous));
                Assert.False(viewer.IsProcessing);
                Assert.Equal(string.Empty, viewer.CurrentAction);
            }
        }

        [Fact]
        public void PauseStopsProcessingAndResumeStartsAgain()
        {
            using (var viewer = new DelayProcessingViewer(20))
            using (var changed = new AutoResetEvent(false))
            {
                viewer.IsProcessingChanged += (sender, e) => changed.Set();
                viewer.Begin("Save");
                Assert.True(changed.WaitOne(Generous));

                viewer.Pause();
                // Pause raises IsProcessingChanged and turns processing off.
                Assert.True(changed.WaitOne(Generous));
                Assert.False(viewer.IsProcessing);

                viewer.Resume();
                Assert.True(changed.WaitOne(Generous));
                Assert.True(viewer.IsProcessing);
                // After Resume processing is on again, but the action text stays empty and does
                // not return to "Save".
                Assert.Equal(string.Empty, viewer.CurrentAction);
            }
        }

        [Fact]
        public void DisposedViewerDropsAnEndThatIsAlreadyDue()
        {
            // With a delay of 0 the first change follows Begin at once. The viewer is not in a
            // using block because the handler disposes it.
            var viewer = new DelayProcessingViewer(0);
            var changes = 0;
            using (var disposed = new ManualResetEventSlim())
            {
                viewer.IsProcessingChanged += (sender, e) =>
                {
                    // Interlocked keeps the count correct if the handler runs on another thread,
                    // and only the first call runs the End-then-Dispose sequence.
                    if (Interlocked.Increment(ref changes) == 1)
                    {
                        // The end falls due while this handler still holds the viewer.
                        viewer.End();
                        // The sleep gives the end's change time to fall due before Dispose runs.
                        Thread.Sleep(1000);
                        viewer.Dispose();
                        disposed.Set();
                    }
                };

                viewer.Begin("Load");
                Assert.True(disposed.Wait(Generous));
                // This leaves time for a late change to arrive before the count is read.
                Thread.Sleep(200);

                // Only Begin's change was raised, so the change that was due from End was dropped
                // by Dispose.
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void DisabledViewerIgnoresBegin()
        {
            using (var viewer = new DelayProcessingViewer(0) { IsEnabled = false })
            {
                viewer.Begin("Ignored");

                // A disabled viewer does not take the action passed to Begin.
                Assert.Equal(string.Empty, viewer.CurrentAction);
            }
        }

        [Fact]
        public void HookParametersAreSetByPropertyNameAndSeenLive()
        {
            var parameters = new SampleHookParameters { Target = "first" };
            // GetProperties is read before Target changes, to show that the returned view follows
            // later sets.
            var view = parameters.GetProperties();

            parameters.Target = "second";

            Assert.Equal("second", view["Target"]);
            // The view holds one entry, keyed by the property's name.
            Assert.Single(view);
        }

        private sealed class SampleHookParameters : HookParametersBase
        {
            public string Target
            {
                set => SetPropertyValue(value);
            }
        }
    }
}
