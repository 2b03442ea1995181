/*
 * Fades the unplaced buildings of each side between their base and fog materials whenever the
 * current player changes. FixedUpdate first looks up the GameController until it finds one, then
 * watches the game's current player. A change restarts frameCounter at maxFrameCounter, and each
 * later step counts it down and lerps materials by frameCounter / maxFrameCounter. With 30 steps,
 * a switch to White takes White from 29/30 down to 0 (base material) while Black rises from 1/30
 * to 1 (fog).
 */
using UnityEngine;

public class FogOfWar : MonoBehaviour
{
    private GameController gameController;
    private cathedral.Color currentPlayer;
    private cathedral.Color lastPlayer;
    private float frameCounter;
    public float maxFrameCounter = 30f;
    public GameObject buildings;
    public Material black;
    public Material blackFog;
    public Material white;
    public Material whiteFog;
    public Material blue;

    private void initialize()
    {
        gameController = Camera.main.GetComponent<GameController>();

        if (gameController == null)
        {
            return;
        }

        currentPlayer = gameController.GetGame().getCurrentPlayer();
        // frameCounter is still 0 here, so progress is 1 and both sides start fully fogged; no
        // fade runs until the player changes.
        changeColorOfBuildings("Black", black, blackFog, 1f - frameCounter / maxFrameCounter);
        changeColorOfBuildings("White", white, whiteFog, 1f - frameCounter / maxFrameCounter);
    }

    void FixedUpdate()
    {
        if (gameController == null)
        {
            initialize();
            return;
        }

        if (currentPlayer != gameController.GetGame().getCurrentPlayer())
        {
            // change of player
            frameCounter = maxFrameCounter;
            lastPlayer = currentPlayer;
            currentPlayer = gameController.GetGame().getCurrentPlayer();
        }

        if (frameCounter > 0f)
        {
            frameCounter--;
            switch (currentPlayer)
            {
                case cathedral.Color.Black:
                    // After a Blue turn only Black is faded in; White keeps what the Blue fade
                    // left, which is fully fogged once that fade has finished.
                    if (lastPlayer == cathedral.Color.Blue)
                    {
                        changeColorOfBuildings("Black", black, blackFog, frameCounter / maxFrameCounter);
                    }
                    else
                    {
                        changeColorOfBuildings("Black", black, blackFog, frameCounter / maxFrameCounter);
                        changeColorOfBuildings("White", white, whiteFog, 1f - frameCounter / maxFrameCounter);
                    }
                    break;
                // Black_Owned, like any colour without a case, leaves the materials untouched
                // while the counter still runs down.
                case cathedral.Color.Black_Owned:
                    break;
                case cathedral.Color.White:
                    changeColorOfBuildings("White", white, whiteFog, frameCounter / maxFrameCounter);
                    changeColorOfBuildings("Black", black, blackFog, 1f - frameCounter / maxFrameCounter);
                    break;
                case cathedral.Color.Blue:
                    changeColorOfBuildings("Black", black, blackFog, 1f - frameCounter / maxFrameCounter);
                    changeColorOfBuildings("White", white, whiteFog, 1f - frameCounter / maxFrameCounter);
                    break;
            }
        }
    }

    private void changeColorOfBuildings(string color, Material baseMaterial, Material fogMaterial, float progress)
    {
        for (int i = 0; i < buildings.transform.Find(color).transform.childCount; i++)
        {
            if (!buildings.transform.Find(color).transform.GetChild(i).GetComponent<BuildingManager>().IsPlaced())
            {
                // Only the first child's renderer is tinted; Renderer.material gives each building
                // its own material instance, so the shared assets are not changed.
                buildings.transform.Find(color).transform.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().material.Lerp(baseMaterial, fogMaterial, progress);
            }
        }
    }
}
