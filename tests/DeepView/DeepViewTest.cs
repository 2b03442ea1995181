/*
 * Plays a full session through the UI and then inspects Deep View. The cathedral is placed by
 * hand, three filters are chosen and the AI plays twice before the Deep View frame is opened. The
 * test reads back the rows Deep View built and checks the turn header and each filter's
 * explanation. It then switches the language and checks the same rows in German. Closing the frame
 * must leave the row list empty.
 */
using System.Linq;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

namespace Kivi.Tests.Views
{
    /// <summary>Deep View and the language switch.</summary>
    public class DeepViewTest
    {
        /// <summary>
        /// Reads the rendered text of the TextMeshPro label under the given path; Unity's Find
        /// gives null for a missing path, so a wrong name fails here with an exception rather than
        /// an assertion.
        /// </summary>
        private static string Text(Transform view, string name) => view.Find(name).GetComponent<TextMeshProUGUI>().text;

        [Fact]
        public void DeepViewShowsEveryTurnAndEveryFilterWithItsExplanationInTheSelectedLanguage()
        {
            var gameController = Program.Start();
            gameController.takeTurn(new cathedral.Placement(4, 4, cathedral.Direction._0, cathedral.Building.GetBuilding(23)));
            foreach (var key in new[] { "HIGHEST_BUILDING_SCORE", "ON_FREE_TILE", "SELECT_FIRST_X" })
            {
                Program.ChooseFilter(key);
            }
            Program.PressAiButton(gameController);
            Program.PressAiButton(gameController);

            var frame = FindInactiveHelper.get("Deep View Frame").transform;
            frame.gameObject.SetActive(true);
            Host.RunFrames(10);

            var list = frame.Find("Deep View Filter List");
            // Rows that one AI turn adds: a turn start, one row per chosen filter with a divider
            // between filters, then a divider and the turn end. With three filters that is 8 rows,
            // so the list holds 3 + 8 + 8 = 19 rows, and the first AI turn starts at index 3.
            var aiTurn = new[] { "turnStart", "buildingScore", "dividerFilter", "freeTile", "dividerFilter", "generic", "dividerTurnEnd", "turnEnd" };
            // Unity names instantiated prefabs with a "(Clone)" suffix, so each expected name gets
            // it appended.
            var expected = new[] { "start", "turnStart", "turnEnd" }.Concat(aiTurn).Concat(aiTurn).Select(n => n + "(Clone)");
            Assert.Equal(expected, list.Cast<Transform>().Select(t => t.name));

            var turnStart = list.GetChild(3).GetComponent<DeepView.TurnStart>();
            Assert.Equal(2, turnStart.TurnNumber);
            Assert.True(turnStart.Ai);
            Assert.Equal("Black", Text(turnStart.transform, "playerColor"));
            Assert.Equal("Turn 2, played by Kivi", Text(turnStart.transform, "turnInfo"));

            var buildingScore = list.GetChild(4);
            Assert.Equal("Highest score", Text(buildingScore, "nameOfFilter"));
            Assert.Matches("^Of [0-9]+ buildings, [0-9]+ have the most tiles: [a-z, ]+ and (infirmary|castle|tower|academy)\\.$", Text(buildingScore, "explanation"));
            var free = list.GetChild(6);
            Assert.Equal("All turns place on free tiles.", Text(free, "explanation"));
            Assert.StartsWith("Start: ", Text(free, "start/text"));
            Assert.False(free.Find("interrupted").gameObject.activeSelf);
            var generic = list.GetChild(8);
            Assert.Equal("Keeps the first 5 turns.", Text(generic, "explanation"));
            // The turn list holds one child more than the kept turns, so SELECT_FIRST_X keeping 5
            // shows as 6 children.
            Assert.Equal(5, generic.Find("end/turns/turnList").childCount - 1);

            GameObject.Find("Language Button").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("Alle Züge setzen auf freie Felder.", Text(free, "explanation"));
            Assert.Equal("Schwarz", Text(turnStart.transform, "playerColor"));
            Assert.Equal("Zug 2, von Kivi gespielt", Text(turnStart.transform, "turnInfo"));

            // Deactivating the frame and letting one frame pass must clear every row, which the
            // count of 0 checks.
            frame.gameObject.SetActive(false);
            Host.RunFrame();
            Assert.Equal(0, list.childCount);
        }
    }
}
