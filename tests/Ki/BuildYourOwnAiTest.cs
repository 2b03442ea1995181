/*
 * Drives the Build your own AI panel with simulated pointer events and button clicks. It covers
 * choosing filters into the Selection, the hover and click texts, and holding a filter to open its
 * settings frame. It also checks the values each frame writes into its filter and removing a
 * filter. Each chosen item holds its own filter instance, and the AI's chain must contain exactly
 * those instances in the order they were chosen.
 */
using System.Linq;
using System.Threading;
using Example;
using filter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Kivi.Tests.Ki
{
    /// <summary>Build your own AI: choosing filters, their texts and their settings.</summary>
    public class BuildYourOwnAiTest
    {
        /// <summary>
        /// Chosen filters are copies of the Collection entries, hence the key plus "(Clone)".
        /// </summary>
        private static CollectionItem Chosen(string key) => GameObject.Find("Selection").transform.Find(key + "(Clone)").GetComponent<CollectionItem>();

        private static string Entry(string name) => GameObject.Find("Build your own AI").transform.Find(name).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference;

        private static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

        /// <summary>Holds the pointer on a chosen filter until its settings open.</summary>
        internal static Transform OpenSettings(string key, string frame)
        {
            var item = Chosen(key);
            item.OnPointerDown(Pointer());
            Thread.Sleep(550);
            Host.RunFrame();
            item.OnPointerUp(Pointer());
            var settings = GameObject.Find("Filter Settings Frame").transform.Find("Canvas/AoE/" + frame);
            Assert.True(settings.gameObject.activeSelf);
            return settings;
        }

        internal static void Press(Transform frame, string button) => frame.Find(button).GetComponent<Button>().onClick.Invoke();

        [Fact]
        public void ADroppedFilterGetsItsOwnFilterInTheChainAndTheClueShowsOnlyWhileTheSelectionIsEmpty()
        {
            var gameController = Program.Start();
            var clue = GameObject.Find("Build your own AI").transform.Find("Clue").gameObject;
            Assert.True(clue.activeSelf);
            Assert.Equal("Drag filters here to build Kivi.", clue.GetComponent<TMPro.TextMeshProUGUI>().text);

            Program.ChooseFilter("HIGHEST_BUILDING_SCORE");
            Program.ChooseFilter("LOWEST_BUILDING_SCORE");
            Assert.False(clue.activeSelf);
            var original = GameObject.Find("Collection").transform.Find("HIGHEST_BUILDING_SCORE").GetComponent<CollectionItem>();
            var chosen = Chosen("HIGHEST_BUILDING_SCORE");
            // The chosen item holds both a new wrapper and a new filter, so settings changed in
            // the Selection do not touch the Collection's template.
            Assert.NotSame(original.filter, chosen.filter);
            Assert.NotSame(original.filter.filter, chosen.filter.filter);

            Program.PressAiButton(gameController);
            Program.PressAiButton(gameController);
            var chain = gameController.GetKI().filter;
            Assert.Equal(2, chain.Count);
            // The chain keeps the order of choosing and uses the chosen items' own filter objects.
            Assert.Same(chosen.filter.filter, chain[0]);
            Assert.Same(Chosen("LOWEST_BUILDING_SCORE").filter.filter, chain[1]);
            // Highest score first, then lowest among those kept, leaves a building of score 5 for
            // this move.
            Assert.Equal(5, gameController.GetGame().lastTurn().action.building.score());

            // An item created with no filter set turns itself off when Start runs.
            var withoutFilter = new GameObject("Without Filter").AddComponent<CollectionItem>();
            withoutFilter.Start();
            Assert.False(withoutFilter.gameObject.activeSelf);
        }

        [Fact]
        public void HoverAndClickShowTheFiltersTextsAndHoldingOpensItsSettings()
        {
            var gameController = Program.Start();
            Program.ChooseFilter("SELECT_FIRST_X");
            var item = Chosen("SELECT_FIRST_X");

            item.OnPointerEnter(Pointer());
            Assert.Equal("SELECT_FIRST_X_FILTER_SHORT", Entry("Filter Name"));
            Assert.False(GameObject.Find("Build your own AI").transform.Find("Filter Description").gameObject.activeSelf);
            // A press released at once counts as a click: the full name and the description show,
            // the item's first child becomes active and no settings frame opens.
            item.OnPointerDown(Pointer());
            item.OnPointerUp(Pointer());
            Host.RunFrame();
            Assert.Equal("SELECT_FIRST_X_FILTER_NAME", Entry("Filter Name"));
            Assert.Equal("SELECT_FIRST_X_FILTER_DESCRIPTION", Entry("Filter Description"));
            Assert.True(item.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(GameObject.Find("Build your own AI").transform.Find("Filter Settings Frame").gameObject.activeSelf);

            var settings = OpenSettings("SELECT_FIRST_X", "Select First X Frame");
            // The first slider's high value sets how many turns are kept and the second the time
            // limit in ms; the two texts show both values.
            settings.Find("Range Slider").GetComponent<RangeSlider>().HighValue = 2;
            settings.Find("Range Slider 2").GetComponent<RangeSlider>().HighValue = 4000;
            Assert.Equal(2u, settings.Find("Interaction Text").GetComponent<ValueStorage>().uintStorage1);
            Assert.Equal("The first 2 turns", settings.Find("Interaction Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("Time limit: 4000 ms", settings.Find("Interaction Text 2").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Back closes the frame, and the AI turn below runs with both values on the filter.
            Press(settings.parent, "Back Button");
            Assert.False(settings.gameObject.activeSelf);

            Program.PressAiButton(gameController);
            var filter = (ki.SelectFirstX)item.filter.filter;
            // With x at 2 the filter keeps exactly 2 turns.
            Assert.Equal(2u, filter.x);
            Assert.Equal(2, filter.outgoing.Count);
            Assert.Equal(4000, filter.maxExecutionTimeInMs);
        }

        [Fact]
        public void EachSettingsFrameSetsItsFiltersValues()
        {
            Program.Start();
            foreach (var key in new[] { "MIRROR_OPPONENT", "BIGGEST_REGION_GAIN", "SELECT_LAST_X", "ON_FREE_TILE" })
            {
                Program.ChooseFilter(key);
            }

            var mirror = OpenSettings("MIRROR_OPPONENT", "Mirror Opponent Frame");
            // A later button overrides an earlier one: Vertical then Horizontal leaves Horizontal.
            Press(mirror, "Vertical Button");
            Press(mirror, "Horizontal Button");
            Press(mirror.parent, "Back Button");
            Assert.Equal(ki.MirrorOpponent.Mirror.Horizontal, ((ki.MirrorOpponent)Chosen("MIRROR_OPPONENT").filter.filter).mirrorOver);

            var region = OpenSettings("BIGGEST_REGION_GAIN", "Biggest Region Gain Frame");
            // With sets withStones at once, and Without clears it again.
            Press(region, "With Button");
            Assert.True(((ki.BiggestRegionGain)Chosen("BIGGEST_REGION_GAIN").filter.filter).withStones);
            Press(region, "Without Button");
            Press(region.parent, "Back Button");
            Assert.False(((ki.BiggestRegionGain)Chosen("BIGGEST_REGION_GAIN").filter.filter).withStones);

            var last = OpenSettings("SELECT_LAST_X", "Select Last X Frame");
            last.Find("Range Slider").GetComponent<RangeSlider>().HighValue = 7;
            Press(last.parent, "Back Button");
            Assert.Equal(7u, ((ki.SelectLastX)Chosen("SELECT_LAST_X").filter.filter).x);

            // Filters without settings of their own open the Default frame, whose slider sets the
            // time limit, stored as intStorage1.
            var time = OpenSettings("ON_FREE_TILE", "Default Frame");
            time.Find("Range Slider").GetComponent<RangeSlider>().HighValue = 1500;
            Assert.Equal(1500, time.Find("Interaction Text").GetComponent<ValueStorage>().intStorage1);
            Assert.Equal("Time limit: 1500 ms", time.Find("Interaction Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Press(time.parent, "Back Button");
            Assert.Equal(1500, Chosen("ON_FREE_TILE").filter.filter.maxExecutionTimeInMs);
        }

        [Fact]
        public void TheRemoveButtonTakesTheFilterOutOfTheChain()
        {
            var gameController = Program.Start();
            Program.ChooseFilter("SORT_BY_SCORE");
            Program.ChooseFilter("SELECT_LAST_X");
            var settings = OpenSettings("SORT_BY_SCORE", "Default Frame");
            var played = GameObject.Find("Audio").GetComponent<AudioSource>().played;
            var before = played.Count;

            // One press of Remove plays the click sound twice.
            Press(settings.parent, "Remove Button");
            Assert.Equal(2, played.Skip(before).Count(clip => clip.name == "click"));
            Host.RunFrames(2);

            // After two frames the frame is closed, the item is gone from Selection and the chain
            // holds only SELECT_LAST_X's filter.
            Assert.False(settings.gameObject.activeSelf);
            Assert.Null(GameObject.Find("Selection").transform.Find("SORT_BY_SCORE(Clone)"));
            Program.PressAiButton(gameController);
            Assert.IsType<ki.SelectLastX>(Assert.Single(gameController.GetKI().filter.Values));
        }
    }
}
