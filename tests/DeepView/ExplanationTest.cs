/*
 * Checks which localization key each Deep View filter view picks for its explanation, with one
 * prepared game per key. Each case runs a filter on a game and wraps it with the matching
 * Collection entry, as Deep View stores it. It then shows the result in a fresh copy of the view's
 * inactive prefab. The key is read back from the explanation label, and where the wording matters
 * the rendered string is read from that same copy. The last test browses the copy's turn list and
 * clicks a building to count its marked safe positions.
 */
using System.Collections.Generic;
using System.Linq;
using cathedral;
using DeepView;
using Example;
using ki;
using ki.helper;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using Xunit;
using Color = cathedral.Color;
using static Kivi.Tests.Ki.FilterRulesTest;

namespace Kivi.Tests.Views
{
    /// <summary>The explanation each filter's view in Deep View chooses.</summary>
    public class ExplanationTest
    {
        /// <summary>
        /// The view copy made by the latest Explain call; Text and every assert that searches its
        /// children read this one, so they must come after the Explain they refer to. Each call
        /// replaces it without destroying the earlier copy.
        /// </summary>
        private static Transform shown;

        /// <summary>Runs the filter on the game and shows it in a copy of its view, as Deep View does; gives the explanation's key.</summary>
        private static string Explain<TView>(string key, Filter filter, cathedral.Game game, List<PossibleTurn> incoming = null)
            where TView : global::DeepView.Filter.Base
        {
            // With no list given, the filter sees every possible turn of the game, as in a real AI
            // turn; an empty list forces the nothing-to-place case.
            filter.execute(game, incoming ?? PossibleTurns.getTurnsFor(game));
            // The stored filter takes its Collection entry for the key but carries the filter
            // instance just run, so the view explains this run's incoming and outgoing turns.
            var stored = new TurnStorageFilter(GameObject.Find("Collection").transform.Find(key).GetComponent<filter.BasicFilter>()) { filter = filter };
            // FindObjectsOfTypeAll also returns objects that are not in a scene; the first one not
            // active in the hierarchy is taken as the prefab to copy.
            var prefab = Resources.FindObjectsOfTypeAll<TView>().First(v => !v.gameObject.activeInHierarchy);
            shown = Object.Instantiate(prefab.gameObject).transform;
            // The copy gets one frame before setFilter, since Unity calls Start on a new object
            // before its first frame update. The fifteen frames after it pass before the key is
            // read.
            Host.RunFrame();
            shown.GetComponent<TView>().setFilter(stored);
            Host.RunFrames(15);
            // Returns the table key rather than the text, so these checks do not depend on the
            // chosen language; Text reads the rendered string where the wording itself is tested.
            return shown.Find("explanation").GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference;
        }

        private static string Text(string name) => shown.Find(name).GetComponent<TextMeshProUGUI>().text;

        [Fact]
        public void TheViewsSayWhenThereWasNothingToPlace()
        {
            Program.Start();
            var game = Play((6, 6, 23), (1, 1, 6));
            // The game already holds the cathedral and a second building, yet each filter is given
            // this empty list, so all eight views are checked on the nothing-to-place case.
            var none = new List<PossibleTurn>();
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.PlaceOnSavePosition>("PLACE_ON_SAVE_POSITION", new PlaceOnSavePosition(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.FitToSpace>("FIT_TO_SPACE", new FitToSpace(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.ProtectFromCapture>("PROTECT_FROM_CAPTURE", new ProtectFromCapture(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.IncreaseOpponentScore>("INCREASE_OPPONENT_SCORE", new IncreaseOpponentScore(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.BiggestRegionGain>("BIGGEST_REGION_GAIN", new BiggestRegionGain(false, false), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.PreventOpponentAreaClaim>("PREVENT_OPPONENT_AREA_CLAIM", new PreventOpponentAreaClaim(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.SamePartAsOpponent>("SAME_PART_AS_OPPONENT", new SamePartAsOpponent(), game, none));
            Assert.Equal("NOTHING_TO_PLACE", Explain<global::DeepView.Filter.DoNotFallBehindOpponentInScore>("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE", new DoNotFallBehindOpponentInScore(), game, none));
        }

        [Fact]
        public void BoardViewsExplainFreeTilesTheCathedralRegionsAndClaims()
        {
            Program.Start();
            var owned = Play((6, 6, 23), (2, 1, 4), (9, 9, 12), (0, 2, 2), (8, 9, 12));
            // Keeps only the turns whose position lies on a tile already marked Black_Owned, so
            // OnFreeTile gets no turn on a free tile and the view must choose NONE_FREE.
            var ownedTurns = PossibleTurns.getTurnsFor(owned).FindAll(t => owned.getBoard().GetColorOfPosition(t.placement.position) == Color.Black_Owned);
            // With only the cathedral placed no tile is owned and every turn lands on a free tile;
            // on the owned game the full turn list mixes owned and free tiles, giving SOME_FREE.
            Assert.Equal("ON_FREE_TILE_FILTER_ALL_FREE", Explain<global::DeepView.Filter.FreeTile>("ON_FREE_TILE", new OnFreeTile(), Play((6, 6, 23))));
            Assert.Equal("ON_FREE_TILE_FILTER_SOME_FREE", Explain<global::DeepView.Filter.FreeTile>("ON_FREE_TILE", new OnFreeTile(), owned));
            Assert.Equal("ON_FREE_TILE_FILTER_NONE_FREE", Explain<global::DeepView.Filter.FreeTile>("ON_FREE_TILE", new OnFreeTile(), owned, ownedTurns));

            // On a new game nothing is on the board yet and the expected key is PLACED; on the
            // owned game, where the cathedral already stands, it is NOT_BLUE.
            Assert.Equal("GOOD_CATHEDRAL_PLACEMENT_FILTER_PLACED", Explain<global::DeepView.Filter.GoodCathedralPlacement>("GOOD_CATHEDRAL_PLACEMENT", new GoodCathedralPlacement(), new cathedral.Game()));
            Assert.Equal("GOOD_CATHEDRAL_PLACEMENT_FILTER_NOT_BLUE", Explain<global::DeepView.Filter.GoodCathedralPlacement>("GOOD_CATHEDRAL_PLACEMENT", new GoodCathedralPlacement(), owned));

            // These three placements leave a region to claim, giving CLAIMING; the same filter on
            // the cathedral-only game finds nothing to claim.
            var canClaim = Play((6, 6, 23), (2, 1, 4), (9, 9, 12));
            Assert.Equal("BIGGEST_REGION_GAIN_FILTER_CLAIMING", Explain<global::DeepView.Filter.BiggestRegionGain>("BIGGEST_REGION_GAIN", new BiggestRegionGain(false, false), canClaim));
            Assert.Equal("BIGGEST_REGION_GAIN_FILTER_NOTHING_TO_CLAIM", Explain<global::DeepView.Filter.BiggestRegionGain>("BIGGEST_REGION_GAIN", new BiggestRegionGain(false, false), Play((6, 6, 23))));

            // WhiteThreatensTheCorner(false) gives a claim to prevent; after the cathedral alone
            // there is none.
            Assert.Equal("PREVENT_OPPONENT_AREA_CLAIM_FILTER_PREVENTING", Explain<global::DeepView.Filter.PreventOpponentAreaClaim>("PREVENT_OPPONENT_AREA_CLAIM", new PreventOpponentAreaClaim(), WhiteThreatensTheCorner(false)));
            Assert.Equal("PREVENT_OPPONENT_AREA_CLAIM_FILTER_NOTHING_TO_PREVENT", Explain<global::DeepView.Filter.PreventOpponentAreaClaim>("PREVENT_OPPONENT_AREA_CLAIM", new PreventOpponentAreaClaim(), Play((6, 6, 23))));
        }

        [Fact]
        public void BuildingViewsNameTheBuildingsTheyKept()
        {
            Program.Start();
            var game = Play((6, 6, 23));
            var turns = PossibleTurns.getTurnsFor(game);
            // After the cathedral, the sentence counts 11 buildings with 4 tied for the most
            // tiles, named as three joined by commas and then "and" with the fourth.
            Assert.Equal("HIGHEST_BUILDING_SCORE_FILTER_SOME", Explain<global::DeepView.Filter.BuildingScore>("HIGHEST_BUILDING_SCORE", new HighestBuildingScore(), game));
            Assert.Matches("^Of 11 buildings, 4 have the most tiles: ([a-z]+, ){2}[a-z]+ and (infirmary|castle|tower|academy)\\.$", Text("explanation"));
            // ONEOFMANY means one building kept out of several, here the tavern of 11, and also
            // below where the ids up to 2 leave only the tavern. ONEONLY is chosen when the
            // incoming turns hold a single building, as with the taverns-only list.
            Assert.Equal("LOWEST_BUILDING_SCORE_FILTER_ONEOFMANY", Explain<global::DeepView.Filter.BuildingScore>("LOWEST_BUILDING_SCORE", new LowestBuildingScore(), game));
            Assert.Equal("Of 11 buildings, the tavern has the fewest tiles.", Text("explanation"));
            var taverns = turns.FindAll(t => t.placement.building.id == 1);
            Assert.Equal("HIGHEST_BUILDING_SCORE_FILTER_ONEONLY", Explain<global::DeepView.Filter.BuildingScore>("HIGHEST_BUILDING_SCORE", new HighestBuildingScore(), game, taverns));
            var small = turns.FindAll(t => t.placement.building.id <= 2);
            Assert.Equal("LOWEST_BUILDING_SCORE_FILTER_ONEOFMANY", Explain<global::DeepView.Filter.BuildingScore>("LOWEST_BUILDING_SCORE", new LowestBuildingScore(), game, small));
            // Every turn here has a building of score 5, so the lowest score keeps them all and
            // the key is ALL.
            var big = turns.FindAll(t => t.placement.building.score() == 5);
            Assert.Equal("LOWEST_BUILDING_SCORE_FILTER_ALL", Explain<global::DeepView.Filter.BuildingScore>("LOWEST_BUILDING_SCORE", new LowestBuildingScore(), game, big));
            // An empty list gives NONE for the building-score view, not the NOTHING_TO_PLACE key
            // the other views use.
            Assert.Equal("HIGHEST_BUILDING_SCORE_FILTER_NONE", Explain<global::DeepView.Filter.BuildingScore>("HIGHEST_BUILDING_SCORE", new HighestBuildingScore(), game, new List<PossibleTurn>()));

            // On the cathedral-only game every turn passes (ALL); after building 6 is placed only
            // some do (SOME); after the six-placement game the key is TOFARBEHIND.
            Assert.Equal("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_ALL", Explain<global::DeepView.Filter.DoNotFallBehindOpponentInScore>("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE", new DoNotFallBehindOpponentInScore(), game));
            Assert.Equal("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_SOME", Explain<global::DeepView.Filter.DoNotFallBehindOpponentInScore>("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE", new DoNotFallBehindOpponentInScore(), Play((6, 6, 23), (1, 1, 6))));
            Assert.Equal("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE_FILTER_TOFARBEHIND", Explain<global::DeepView.Filter.DoNotFallBehindOpponentInScore>("DO_NOT_FALL_BEHIND_OPPONENT_IN_SCORE", new DoNotFallBehindOpponentInScore(),
                Play((6, 6, 23), (2, 2, 8), (9, 9, 12), (2, 6, 9), (9, 8, 12), (7, 2, 11))));

            // The language button switches the texts to German; the same building-score run must
            // then give the German sentence, whose building names may be capitalized.
            GameObject.Find("Language Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Explain<global::DeepView.Filter.BuildingScore>("HIGHEST_BUILDING_SCORE", new HighestBuildingScore(), game);
            Assert.Matches("^Von 11 Gebäuden haben 4 die meisten Felder: ([A-Za-z]+, ){2}[A-Za-z]+ und (Krankenhaus|Burg|Turm|Akademie)\\.$", Text("explanation"));
        }

        [Fact]
        public void OpponentViewsExplainMirroringCopyingProtectingAndTaking()
        {
            Program.Start();
            // Four games give the four keys in turn: a new game FIRST_TURN, the cathedral alone
            // CATHEDRAL, a tavern at (1, 2) MIRRORED with the sentence naming the middle, and a
            // tavern at (3, 3) NOT.
            Assert.Equal("MIRROR_OPPONENT_FILTER_FIRST_TURN", Explain<global::DeepView.Filter.MirrorOpponent>("MIRROR_OPPONENT", new MirrorOpponent(MirrorOpponent.Mirror.Middle), new cathedral.Game()));
            Assert.Equal("MIRROR_OPPONENT_FILTER_CATHEDRAL", Explain<global::DeepView.Filter.MirrorOpponent>("MIRROR_OPPONENT", new MirrorOpponent(MirrorOpponent.Mirror.Middle), Play((6, 6, 23))));
            Assert.Equal("MIRROR_OPPONENT_FILTER_MIRRORED", Explain<global::DeepView.Filter.MirrorOpponent>("MIRROR_OPPONENT", new MirrorOpponent(MirrorOpponent.Mirror.Middle), Play((6, 6, 23), (1, 2, 1))));
            Assert.Equal("Kivi mirrors the tavern over the middle.", Text("explanation"));
            Assert.Equal("MIRROR_OPPONENT_FILTER_NOT", Explain<global::DeepView.Filter.MirrorOpponent>("MIRROR_OPPONENT", new MirrorOpponent(MirrorOpponent.Mirror.Middle), Play((6, 6, 23), (3, 3, 1))));

            // After the cathedral alone there is nothing to copy. After building 6 the key is OK
            // and the sentence says Kivi places a square too. In the longer game, which ends with
            // the same building 6 placement, the key is NOT_AVAILABLE.
            Assert.Equal("SAME_PART_AS_OPPONENT_FILTER_NOTHING_TO_COPY", Explain<global::DeepView.Filter.SamePartAsOpponent>("SAME_PART_AS_OPPONENT", new SamePartAsOpponent(), Play((6, 6, 23))));
            Assert.Equal("SAME_PART_AS_OPPONENT_FILTER_OK", Explain<global::DeepView.Filter.SamePartAsOpponent>("SAME_PART_AS_OPPONENT", new SamePartAsOpponent(), Play((6, 6, 23), (1, 1, 6))));
            Assert.Equal("Kivi places a square too.", Text("explanation"));
            Assert.Equal("SAME_PART_AS_OPPONENT_FILTER_NOT_AVAILABLE", Explain<global::DeepView.Filter.SamePartAsOpponent>("SAME_PART_AS_OPPONENT", new SamePartAsOpponent(), Play((6, 6, 23), (8, 1, 1), (5, 1, 17), (1, 1, 6))));

            // The same corner position with its flag set puts a piece in peril, giving PROTECT;
            // with the flag cleared none is in peril.
            Assert.Equal("PROTECT_FROM_CAPTURE_FILTER_PROTECT", Explain<global::DeepView.Filter.ProtectFromCapture>("PROTECT_FROM_CAPTURE", new ProtectFromCapture(), WhiteThreatensTheCorner(true)));
            Assert.Equal("PROTECT_FROM_CAPTURE_FILTER_NONE_IN_PERIL", Explain<global::DeepView.Filter.ProtectFromCapture>("PROTECT_FROM_CAPTURE", new ProtectFromCapture(), WhiteThreatensTheCorner(false)));

            // After these five placements a building can be taken, giving TAKE; after the
            // cathedral and building 6 there is none to take.
            var capture = Play((6, 6, 23), (2, 1, 4), (0, 0, 12), (5, 0, 1), (9, 9, 12));
            Assert.Equal("INCREASE_OPPONENT_SCORE_FILTER_TAKE", Explain<global::DeepView.Filter.IncreaseOpponentScore>("INCREASE_OPPONENT_SCORE", new IncreaseOpponentScore(), capture));
            Assert.Equal("INCREASE_OPPONENT_SCORE_FILTER_NONE_TO_TAKE", Explain<global::DeepView.Filter.IncreaseOpponentScore>("INCREASE_OPPONENT_SCORE", new IncreaseOpponentScore(), Play((6, 6, 23), (1, 1, 6))));
        }

        [Fact]
        public void TheGenericViewExplainsByItsDetailsOrByWhatKiviRemembers()
        {
            Program.Start();
            var game = Play((4, 4, 23));
            // SelectFirstX(3) puts its count into the sentence and turns its image explanation on.
            Assert.Equal("SELECT_FIRST_X_FILTER", Explain<global::DeepView.Filter.Generic>("SELECT_FIRST_X", new SelectFirstX(3), game));
            Assert.Equal("Keeps the first 3 turns.", Text("explanation"));
            Assert.True(shown.Find("imageExplanation").gameObject.activeSelf);
            // DoIKnowIt given no turns reports ALL; given every turn of this game it reports NONE.
            Assert.Equal("DO_I_KNOW_IT_FILTER_ALL", Explain<global::DeepView.Filter.Generic>("DO_I_KNOW_IT", new DoIKnowIt(), game, new List<PossibleTurn>()));
            Assert.Equal("DO_I_KNOW_IT_FILTER_NONE", Explain<global::DeepView.Filter.Generic>("DO_I_KNOW_IT", new DoIKnowIt(), game));
        }

        [Fact]
        public void TheTurnsInAndOutAreBrowsedAndABuildingClickShowsItsSafePositions()
        {
            Program.Start();
            var game = WhiteThreatensTheCorner(false);
            var filter = new PlaceOnSavePosition();
            // The filter object is kept so its incoming and outgoing lists can be compared with
            // what the view shows.
            Explain<global::DeepView.Filter.PlaceOnSavePosition>("PLACE_ON_SAVE_POSITION", filter, game);

            var data = shown.GetComponentsInChildren<Scripts.Localization.ValueStorageTurnData>()[0];
            var items = shown.Find("start/turns/turnList").GetComponentsInChildren<TurnExplorerItem>();
            // The start list shows 15 items, and the shared turn data stays at turn 0 until an
            // item is pressed.
            Assert.Equal(15, items.Length);
            Assert.Equal(0, data.turnNumber);
            // Pressing item 3 loads incoming[3] into the turn data: its number, position, color
            // and building all follow that turn.
            items[3].Button();
            var turn = filter.incoming[3].placement;
            Assert.Equal((3, turn.position.x, turn.position.y), (data.turnNumber, data.x, data.y));
            Assert.Equal(("Black", "BUILD_" + turn.building.name.ToUpperInvariant()), (data.color, "BUILD_" + data.building.ToUpperInvariant()));
            // The direction's name minus its leading underscore gives the degrees. For example, a
            // turn at (2/5) facing Direction._90 reads "Turn 3: Black <building> at (2/5), 90°".
            Assert.Equal($"Turn 3: Black {data.building} at ({turn.position.x}/{turn.position.y}), {turn.direction.ToString().Substring(1)}°", Text("start/turns/view/dataLocalization"));
            // The 3D view of the start list follows the same pressed turn.
            Assert.Equal(3, shown.Find("start").GetComponentsInChildren<TurnExplorer3DView>()[0].GetCurrentTurnNumber());

            // Clicking the tavern (id 1) through OnMouseDown marks each position where the filter
            // kept a tavern turn. Several directions at one position give one mark, hence Distinct
            // on the positions.
            var tavern = shown.GetComponentsInChildren<global::DeepView.Tools.BuildingSelector>().First(b => b.Id == 1);
            tavern.SendMessage("OnMouseDown");
            Host.RunFrame();
            var safe = filter.outgoing.Where(t => t.placement.building.id == 1).Select(t => t.placement.position).Distinct().Count();
            Assert.Equal(safe, shown.Find("gameViewer/placedBuildings").Cast<Transform>().Count(t => t.name == "savePosition(Clone)"));
            // Without this, a tavern with no kept turn would pass as 0 marks equal to 0 positions.
            Assert.True(safe > 0);
        }
    }
}
