/*
 * Explains the mirror-opponent filter by showing the marker for the axis the filter mirrored over.
 * When the last turn placed a building whose id is not 23, it runs the Build coroutine, which sets
 * two localized sub-strings one after another. It waits each time until mirrorData reports its
 * value. It then redraws the board as it stood before the last turn, adding the last placement and
 * the filter's Placement on top.
 */
using System.Collections;
using System.Linq;
using cathedral;
using UnityEngine;
using ki;
using Color = cathedral.Color;

namespace DeepView.Filter
{
    public class MirrorOpponent : Base
    {
        [SerializeField]
        private GameViewer gameViewer;

        [SerializeField]
        private GameObject middle;

        [SerializeField]
        private GameObject vertical;

        [SerializeField]
        private GameObject horizontal;

        [SerializeField]
        private Material black;

        [SerializeField]
        private Material white;

        [SerializeField]
        private Material highlight;

        [SerializeField]
        private Material grey;

        [SerializeField]
        private UnityEngine.Localization.Components.LocalizeStringEvent explanationBuilding;

        [SerializeField]
        private UnityEngine.Localization.Components.LocalizeStringEvent explanationMirror;

        [SerializeField]
        private ValueStorageMirror mirrorData;

        protected override void OnFilterSet()
        {
            this.gameViewer.SetGame(this.filter.filter.game);

            // All three markers are hidden first, and at most one is switched back on, so only the
            // current axis shows.
            this.middle.SetActive(false);
            this.vertical.SetActive(false);
            this.horizontal.SetActive(false);

            switch (((ki.MirrorOpponent)this.filter.filter).mirrorOver)
            {
                case ki.MirrorOpponent.Mirror.Middle:
                    this.middle.SetActive(true);
                    break;
                case ki.MirrorOpponent.Mirror.Vertical:
                    this.vertical.SetActive(true);
                    break;
                case ki.MirrorOpponent.Mirror.Horizontal:
                    this.horizontal.SetActive(true);
                    break;
            }

            // These branches guard Build, which reads lastTurn().action.building and so needs more
            // than one turn and a non-null action.
            if (this.filter.filter.game.turns.Count <= 1)
            {
                this.explanation.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_FIRST_TURN";
            }
            else if (this.filter.filter.game.lastTurn().action == null)
            {
                this.explanation.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_NOTHING_PLACED";
            }
            else if (this.filter.filter.game.lastTurn().action.building.id == 23)
            {
                this.explanation.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_CATHEDRAL";
            }
            else
            {
                // Started by name, so renaming Build breaks this call without a compile error.
                this.StartCoroutine("Build");
            }
        }

        private IEnumerator Build()
        {
            // WaitingForValue is raised before the key is set, and the coroutine resumes only
            // after other code sets it back to false.
            this.mirrorData.WaitingForValue = true;

            var building = this.filter.filter.game.lastTurn().action.building;
            this.explanationBuilding.StringReference.TableEntryReference = $"BUILD_{building.name.ToUpperInvariant()}";

            yield return new WaitUntil(() => !this.mirrorData.WaitingForValue);

            // Raised again for the second sub-string, followed by the same wait.
            this.mirrorData.WaitingForValue = true;

            switch (((ki.MirrorOpponent) this.filter.filter).mirrorOver)
            {
                case ki.MirrorOpponent.Mirror.Middle:
                    this.explanationMirror.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_MIDDLE";
                    break;
                case ki.MirrorOpponent.Mirror.Vertical:
                    this.explanationMirror.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_HORIZONTAL";
                    break;
                case ki.MirrorOpponent.Mirror.Horizontal:
                    this.explanationMirror.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_VERTICAL";
                    break;
            }

            yield return new WaitUntil(() => !this.mirrorData.WaitingForValue);

            // Both branches redraw the same way and differ only in the explanation key and the
            // material of the filter's Placement: grey when no turn passed the filter, highlight
            // otherwise.
            if (this.filter.filter.outgoing.Count <= 0)
            {
                this.explanation.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_NOT";

                // The view starts from a copy of the game with its last turn undone. The last
                // entry of placedBuildings is added back in black or white, matching the colour of
                // the last turn's building.
                this.gameViewer.SetGame(this.filter.filter.game.copy().undoLastTurn());
                this.gameViewer.AddPlacement(this.filter.filter.game.getBoard().placedBuildings.Last(), this.filter.filter.game.lastTurn().action.building.color == Color.Black ? this.black : this.white);

                // Placement may be null, in which case only the last placement is shown.
                if (((ki.MirrorOpponent) this.filter.filter).Placement != null)
                {
                    this.gameViewer.AddPlacement(((ki.MirrorOpponent) this.filter.filter).Placement, this.grey);
                }
            }
            else
            {
                this.explanation.StringReference.TableEntryReference = "MIRROR_OPPONENT_FILTER_MIRRORED";

                this.gameViewer.SetGame(this.filter.filter.game.copy().undoLastTurn());
                this.gameViewer.AddPlacement(this.filter.filter.game.getBoard().placedBuildings.Last(), this.filter.filter.game.lastTurn().action.building.color == Color.Black ? this.black : this.white);

                if (((ki.MirrorOpponent) this.filter.filter).Placement != null)
                {
                    this.gameViewer.AddPlacement(((ki.MirrorOpponent) this.filter.filter).Placement, this.highlight);
                }
            }
        }
    }
}
