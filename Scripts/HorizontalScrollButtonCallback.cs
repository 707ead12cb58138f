/*
 * A horizontal world-select strip. The first child holds one button per world, in order, and world
 * 0 is always unlocked. A locked world is bought with coins on the first tap, which unlocks it and
 * restyles its button. A tap on an unlocked world loads that world's scene through
 * LevelSelectMenu. Unlock state is kept in PlayerPrefs under a key ending in the world id.
 */
using UnityEngine.UI;
using UnityEngine;

public class HorizontalScrollButtonCallback : CanvasBase
{
    public int[] UnlockCoinsCount;

    private int coinsArrayStartIndex = 1;

    void Start()
    {
        // Marks world 0 unlocked on every start, so the first world never costs coins.
        PlayerPrefs.SetInt("world_unlocked_" + 0, 1);
    }

    void Update()
    {

    }

    /// <summary>
    /// Button i corresponds to world i. Index 0 is skipped because world 0 is always unlocked and
    /// needs no restyling.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 1; i < this.transform.GetChild(0).childCount; i++)
        {
            if (PlayerPrefs.GetInt("world_unlocked_" + i, 0) == 1)
            {
                this.transform.GetChild(0).GetChild(i).GetComponent<Image>().color = new Color(1f,1f,1f,1f);
                this.transform.GetChild(0).GetChild(i).GetComponent<Button>().transition = Selectable.Transition.ColorTint;
                // The button's first child is hidden once the world is unlocked.
                this.transform.GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    public void SelectWorld(int worldId)
    {
        if (PlayerPrefs.GetInt("world_unlocked_" + worldId.ToString(), 0) == 0)
        {
            // Prices are indexed worldId - 1 because world 0 is free. For example, world 2 costs
            // UnlockCoinsCount[1]. With too few coins the tap does nothing.
            if (Constants.NumerousConstants.CoinsCounter >= UnlockCoinsCount[worldId - 1])
            {
                Constants.NumerousConstants.CoinsCounter -= UnlockCoinsCount[worldId - 1];
                PlayerPrefs.SetInt("coinscount", Constants.NumerousConstants.CoinsCounter);

                this.transform.GetChild(0).GetChild(worldId).GetChild(0).gameObject.SetActive(false);
                this.transform.GetChild(0).GetChild(worldId).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                this.transform.GetChild(0).GetChild(worldId).GetComponent<Button>().transition = Selectable.Transition.ColorTint;

                PlayerPrefs.SetInt("world_unlocked_" + worldId.ToString(), 1);
                // Unlocking does not load the world. A second tap is needed to play.
                return;
            }
        }
        else
        {
            PlayClick();
            // Scene build index is worldId + 1. For example, world 0 loads scene 1, since scene 0
            // is the menu.
            GetComponentInParent<LevelSelectMenu>().SelectWorld(worldId + 1);
        }

    }
}
