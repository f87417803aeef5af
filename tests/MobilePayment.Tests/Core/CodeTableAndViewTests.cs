/*
 * Tests three UI helpers. CodeTable lookups are checked by code and by display text. A
 * ViewCoordinator switches between view groups using recording test views and a navigation double.
 * An EventLimiter refuses a repeat event from the same sender within its interval.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.UI.EventLimiter;
using BririDex.Shared.Core.UI.ViewCoordination;
using Xunit;

namespace MobilePayment.Tests.Core
{
    [Collection("Core")]
    public class CodeTableAndViewTests
    {
        [Fact]
        public void CodeTableMatchesByCodeAndByDisplay()
        {
            // Two elements share code 2; Match and MatchFirstCode return "Premium", the first of
            // them, whose sort order is 5.
            var oTable = new CodeTable<string, int> { new CodeTableElement<string, int>("Regular", 1), new CodeTableElement<string, int>("Premium", 2, 5), new CodeTableElement<string, int>("Premium+", 2) };

            Assert.Equal("Premium", oTable.Match(2).Display);
            Assert.Equal(5, oTable.MatchFirstCode(2).SortOrder);
            Assert.Equal(1, oTable.MatchFirstDisplay("Regular").Code);
            // A code or display text that no element has gives null rather than an exception.
            Assert.Null(oTable.Match(9));
            Assert.Null(oTable.MatchFirstDisplay("Diesel"));
        }

        /// <summary>
        /// Setting Broken makes Show throw, which exercises the coordinator's failure path. Views
        /// compare equal only by reference.
        /// </summary>
        private class TestView : IPlatformView
        {
            public bool Visible = true;
            public bool Broken;
            public bool Show() { if (Broken) throw new InvalidOperationException(); Visible = true; return true; }
            public bool Hide() { Visible = false; return true; }
            public bool SamePlatformView(IPlatformView oView) { return ReferenceEquals(this, oView); }
        }

        private class TestNavigation : IPlatformNavigation
        {
            /// <summary>
            /// This stays null until the coordinator first sets backward navigation, and then holds
            /// the last value set.
            /// </summary>
            public bool? Back;
            public bool EnableBackwardNavigation(bool bEnabled) { Back = bEnabled; return true; }
        }

        [Fact]
        public void ViewCoordinatorShowsOneGroupAndHidesTheViewsItDoesNotShow()
        {
            TestView oContent = new TestView(), oProgress = new TestView(), oDone = new TestView();
            var oNavigation = new TestNavigation();
            var oCoordinator = new ViewCoordinator<CoordinatedViewType>(oNavigation);
            oCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new List<IPlatformView> { oContent, oDone }));
            // The Activity group is built with false; as the assertions show, showing it disables
            // backward navigation, while showing Content enables it.
            oCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, oProgress, false));

            Assert.True(oCoordinator.ShowGroup(CoordinatedViewType.Activity));
            // Showing one group hides every view in the other groups.
            Assert.Equal((false, true, false), (oContent.Visible, oProgress.Visible, oDone.Visible));
            Assert.False(oNavigation.Back);

            Assert.True(oCoordinator.ShowGroup(CoordinatedViewType.Content));
            Assert.Equal((true, false, true), (oContent.Visible, oProgress.Visible, oDone.Visible));
            Assert.True(oNavigation.Back);

            Assert.False(oCoordinator.ShowGroup(CoordinatedViewType.Failure));
            // Failure was never added, so ShowGroup fails and the current group stays unchanged.
            Assert.Equal(CoordinatedViewType.Content, oCoordinator.CurrentID);

            oCoordinator.ShowGroup(CoordinatedViewType.Activity);
            oContent.Broken = true;
            // oContent throws, so ShowGroup returns false and CurrentID stays Activity, yet oDone
            // in the same group is still made visible.
            Assert.False(oCoordinator.ShowGroup(CoordinatedViewType.Content));
            Assert.True(oDone.Visible);
            Assert.Equal(CoordinatedViewType.Activity, oCoordinator.CurrentID);
        }

        [Fact]
        public void EventLimiterRefusesARepeatWithinItsInterval()
        {
            var oLimiter = new EventLimiter(TimeSpan.FromMilliseconds(200));
            object oButton = new object(), oOther = new object();

            // The first event from a sender passes and starts that sender's 200 ms interval.
            Assert.False(oLimiter.EventTooSoon(oButton));
            Assert.True(oLimiter.IsEventTooSoon(oButton));
            // Intervals are kept per sender, so another object is not held back by oButton.
            Assert.False(oLimiter.EventTooSoon(oOther));
            Thread.Sleep(250);
            Assert.False(oLimiter.EventTooSoon(oButton));
            // After 250 ms the event passes again, which starts a new interval, so an immediate
            // repeat is refused.
            Assert.True(oLimiter.EventTooSoon(oButton));
        }
    }
}
