/*
 * Drives the game through Program and the chart's pointer handler, then checks the status frame's
 * UI objects found by name. Clicking the chart toggles the frame, and the first test opens it
 * before pressing the AI button. Body reads the event rows of each filter's entry so they can be
 * compared with the AI's filter chain.
 */
using System.Linq;
using Example;
using Kivi.Tests.Ki;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Kivi.Tests.Status
{
    /// <summary>The status frame and chart while the AI thinks.</summary>
    public class StatusFrameTest
    {
        /// <summary>
        /// Calls the handler directly with a new event on the current EventSystem, so no real input
        /// is needed; the second test shows that a repeat call hides the frame.
        /// </summary>
        private static void ClickTheChart() =>
            GameObject.Find("Status Chart").GetComponent<charts.InteractionStatusChart>().OnPointerDown(new PointerEventData(EventSystem.current));

        /// <summary>
        /// Child 0 of an entry holds no event, so Start sits at index 1 and later events follow it.
        /// </summary>
        private static ValueStorage Body(Transform frame, int entry, string name) =>
            frame.GetChild(entry).Find("Canvas/" + name + " Body").GetComponent<ValueStorage>();

        [Fact]
        public void EachFilterListsItsStartInterruptAndEndAndTheDialShowsTheLastOne()
        {
            var gameController = Program.Start();
            gameController.takeTurn(new cathedral.Placement(4, 4, cathedral.Direction._0, cathedral.Building.GetBuilding(23)));
            foreach (var key in new[] { "ON_FREE_TILE", "PROTECT_FROM_CAPTURE", "HIGHEST_BUILDING_SCORE" })
            {
                Program.ChooseFilter(key);
            }
            var protect = BuildYourOwnAiTest.OpenSettings("PROTECT_FROM_CAPTURE", "Default Frame");
            // Sets up the run whose second entry is expected to show an Interrupt row.
            protect.Find("Range Slider").GetComponent<RangeSlider>().HighValue = 1;
            BuildYourOwnAiTest.Press(protect.parent, "Back Button");
            ClickTheChart();

            Program.PressAiButton(gameController);

            var list = GameObject.Find("Status Frame").transform.Find("Filter Event List");
            // The minus one drops child 0: start and end for the outer filters, plus an interrupt
            // for the middle one.
            Assert.Equal(new[] { 2, 3, 2 }, list.Cast<Transform>().Select(entry => entry.childCount - 1));
            var chain = gameController.GetKI().filter;
            var free = list.GetChild(0);
            Assert.Equal(chain[0].incoming.Count, Body(free, 1, "Start").intStorage1);
            Assert.Equal(chain[0].outgoing.Count, Body(free, 2, "End").intStorage1);
            var interrupted = list.GetChild(1);
            Assert.Equal(1, Body(interrupted, 2, "Interrupt").longStorage1);
            Assert.Equal(chain[1].time, Body(interrupted, 3, "End").longStorage1);
            Assert.Equal(chain[1].incoming.Count, Body(interrupted, 1, "Start").intStorage1);
            // Event rows are stacked 100 units apart, going downwards.
            Assert.Equal(-100f, free.GetChild(1).localPosition.y);
            Assert.Equal(-200f, free.GetChild(2).localPosition.y);
            // free.parent is the list, so this reads the third filter's End row.
            Assert.Contains(chain[2].outgoing.Count + " turns", free.parent.GetChild(2).GetChild(2).Find("Canvas/End Body").GetComponent<TextMeshProUGUI>().text);

            var dial = GameObject.Find("Status Chart").transform.Find("Dial/Dial Image").GetComponent<SpriteRenderer>();
            Assert.Equal("HIGHEST_BUILDING_SCORE", dial.sprite.name);
            Assert.Equal("0s", GameObject.Find("Status Chart").transform.Find("Time Text/North").GetComponent<TextMeshProUGUI>().text);
        }

        [Fact]
        public void TheFrameOpenedBeforeAnyFilterRanShowsTheInfoAndASecondClickClosesIt()
        {
            Program.Start();
            ClickTheChart();
            var frame = GameObject.Find("Status Frame");
            Assert.NotNull(frame);
            var info = Assert.Single(frame.transform.Find("Filter Event List").Cast<Transform>());
            Assert.Equal("Info(Clone)", info.name);
            Assert.Equal("Press the AI button: what each filter does is listed here.", info.GetComponent<TextMeshProUGUI>().text);

            ClickTheChart();
            // The frame is deactivated rather than destroyed, so the reference taken earlier still
            // works.
            Assert.False(frame.activeSelf);
        }
    }
}
