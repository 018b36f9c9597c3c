using UnityEngine;
using System.Collections;

public class PortalLogistic : MonoBehaviour {
    public GameObject portalPref;
    public MainScript mainScript;
    public SortedList grid;
    public ScoreHandler scoreHandler;
    public SoundManager soundManager;
    public int maxCellTeleport = 2;
    public int portalChance = 60;

    private Transform playerTransform;

	void Start () {
        playerTransform = mainScript.GetPlayerTransform();
        grid = mainScript.GetGrid();
	}

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99, so with portalChance 60 a portal appears for rolls 61 to
    /// 99, which is 39 percent of calls.
    /// </summary>
    public void CreatePortal(Vector3 _position)
    {
        if (Random.Range(0, 100) > portalChance)
        {
            Instantiate(portalPref, _position, portalPref.transform.rotation);
        }
    }

    /// <summary>
    /// Looks forward from the player's row, starting maxCellTeleport rows ahead and stepping
    /// further while the cell in the same column is busy. The loop never stops if every row ahead
    /// is busy.
    /// </summary>
    public void StartPortal()
    {
        int cellX = mainScript.cellXPlayerPosition;
        int cellY = mainScript.cellYPlayerPosition;

        Vector2 value = Vector2.zero;
        int cellTeleport = maxCellTeleport;

        while(true)
        {
            PositionParameters[] positionParams = (PositionParameters[])grid[cellY + cellTeleport];
            PositionParameters posParam = positionParams[cellX];
            if (posParam.busy)
            {
                cellTeleport++;
                continue;
            }
            else {
                value = posParam.xCell;
                break;
           } 
        }

        mainScript.SetMovePlayer(false);
        mainScript.cellXPlayerPosition = Mathf.RoundToInt(value.x);
        mainScript.cellYPlayerPosition = Mathf.RoundToInt(value.y);
        // The cell's xCell vector holds world x and z, and the player is dropped at height 0.5.
        // The score rises by the number of rows skipped. A continue brings a new player, so it is read here.
        playerTransform = mainScript.GetPlayerTransform();
        playerTransform.position = new Vector3(value.x, 0.5f, value.y);
        scoreHandler.IncreaseScore(cellTeleport);
        if (mainScript.GetAchivementScript() != null)
        {
            mainScript.GetAchivementScript().IncreaseTeleportCounter();
        }

    }


}
