/*
 * Places random obstacles along one row of a grid owned by MainScript, then puts a coin and
 * possibly a missile-assist pickup on that row's free cells. The grid is a SortedList keyed by row
 * number, and each value is a PositionParameters array. Each placement marks its cell busy, and
 * the array is stored back under its key so later readers see the marks. buildBuiling instantiates
 * fresh copies on the newest row; buildBuilingInMap takes pooled objects for a given row and
 * reserves a second cell for wide models before placing items, which rely on those busy marks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GroundScript : MonoBehaviour
{

    public GameObject[] buildings;
    public int maxBuildingNumber = 7;
    public int minBuildingNumber = 2;
    private Transform thisTransform;
    private GameObject mainCamera;
    private MainScript mainScript;
	
	private BuildingPool buildingPool;

    private MoneyHandler moneyHandler;
    private ItemHandler itemHandler;
    private List<Vector2> positions = new List<Vector2>();
    private List<Vector2> positionsMissileAssist = new List<Vector2>();
    private List<Vector2> positionsShield = new List<Vector2>();

    void Awake ()
    {
        // Collaborators are looked up by tag once, so the tagged objects must exist when this
        // ground is created; otherwise the GetComponent calls throw.
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainScript = mainCamera.GetComponent<MainScript>();
		buildingPool = GameObject.FindGameObjectWithTag("BuildingPool").GetComponent<BuildingPool>();
        moneyHandler = GameObject.FindGameObjectWithTag("Money").GetComponent<MoneyHandler>();
        itemHandler = Camera.main.GetComponent<ItemHandler>();
    }

    public void buildBuiling ()
    {
        thisTransform = transform;

        SortedList grid = mainScript.GetGrid();
        int lastGridLine = mainScript.GetLastGridLine();
        // The cast expects a PositionParameters array under this key; a missing key gives null
        // from the SortedList indexer.
        PositionParameters[] gridLine = (PositionParameters[])grid[lastGridLine];

        // Integer Random.Range excludes its upper bound, so with the defaults a row gets 2 to 6
        // placement attempts.
        int buildingNumber = UnityEngine.Random.Range(minBuildingNumber, maxBuildingNumber);
        int[] buildingPositions = new int[buildingNumber];
        int buildingCounter = 0;

        for (int i = 0; i < buildingNumber; i++)
        {
            // An attempt that lands on a taken or adjacent cell is dropped, not retried, so fewer
            // buildings than buildingNumber can appear.
            int positionID = UnityEngine.Random.Range(0, gridLine.Length);
            if (UniqueValue(positionID, buildingPositions))
            {
                buildingPositions[i] = positionID;
                PositionParameters temp = gridLine[positionID];
                Vector2 vector = temp.xCell;

                temp.busy = true;
                // The changed entry is written back into the array so the busy mark stays in the
                // row.
                gridLine[positionID] = temp;

                GameObject buildingModel = buildings[UnityEngine.Random.Range(0, buildings.Length)];
                GameObject building = Instantiate(buildingModel, 
                                                  new Vector3(vector.x, 0, vector.y), 
                                                  buildingModel.transform.rotation) as GameObject;
                building.transform.parent = thisTransform;
                buildingCounter++;
            }
        }

        // SortedList.Add throws on an existing key, so the row is removed before the updated array
        // is added back under the same key.
        grid.Remove(lastGridLine);
        grid.Add(lastGridLine, gridLine);
    }

    public void buildBuilingInMap (int gridLine)
    {
        thisTransform = transform;

        SortedList grid = mainScript.GetGrid();

        PositionParameters[] currentGridLine = (PositionParameters[])grid[gridLine];

        int buildingNumber = UnityEngine.Random.Range(minBuildingNumber, maxBuildingNumber);
        int[] buildingPositions = new int[buildingNumber];
        int buildingCounter = 0;

        for (int i = 0; i < buildingNumber; i++)
        {
            // The exclusive bound leaves out the last cell, which keeps positionID + 1 in range
            // for two-cell models: with 10 cells, IDs run 0 to 8 and the second cell is at most 9.
            int positionID = UnityEngine.Random.Range(0, currentGridLine.Length - 1);

            // A cell already busy (the second cell of a two-cell building) is skipped as well.
            if (UniqueValue(positionID, buildingPositions) && !currentGridLine[positionID].busy)
            {
                buildingPositions[i] = positionID;

                PositionParameters temp = currentGridLine[positionID];
                Vector2 vector = temp.xCell;

                temp.busy = true;
                currentGridLine[positionID] = temp;

                GameObject buildingModel = buildings[UnityEngine.Random.Range(0, buildings.Length)];
                if (isTwoCellBuilding(buildingModel.name))
                {
                    PositionParameters nextCell = currentGridLine[positionID + 1];
                    nextCell.busy = true;
                    currentGridLine[positionID + 1] = nextCell;
                }

                // The prefab only supplies the name and rotation; the object actually placed comes
                // from the pool.
                buildingModel = buildingPool.poolBuilding(buildingModel.name, 
                                                          new Vector3(vector.x, 0, vector.y), 
                                                          buildingModel.transform.rotation);
				buildingModel.transform.parent = thisTransform; 
                buildingCounter++;
            }
        }
        // Items are placed after all buildings so they only use cells still free.
        CreateMoney(currentGridLine, 1);
        CreateMissileAssist(currentGridLine, 1);

        grid.Remove(gridLine);
        grid.Add(gridLine, currentGridLine);
    }

    /// <summary>
    /// Names of models that fill their cell and the next one; any other name counts as one cell.
    /// </summary>
    private bool isTwoCellBuilding (string name)
    {
        switch(name)
        {
            case "Fish":
                return true;
            case "FishBoat":
                return true;
            case "GreenCar":
                return true;
            case "RedCar":
                return true;
            case "Tires":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns false when the candidate equals a stored entry or sits directly before one: with 5
    /// stored, 4 and 5 are rejected while 6 passes.
    /// </summary>
    private bool UniqueValue (int _value, int[] _array)
    {
        for (int i = 0; i < _array.Length; i++)
        {
            if(_array[i].Equals(_value) || (_array[i].Equals(_value + 1)))
            {
                return false;
            }
        }
        return true;
    }

    private void CreateMoney (PositionParameters[] _positionParameters, int _buildingCounter)
    {
        positions.Clear();
        foreach (PositionParameters pos in _positionParameters)
        {
            if (!pos.busy)
            {
                positions.Add(pos.xCell);
            }
        }

        // One free cell is picked at random and dropped from the list once the coin is placed
        // there.
        int positionIndex = UnityEngine.Random.Range(0, positions.Count);
        Vector2 vector = positions[positionIndex];

        moneyHandler.CreateMoney(new Vector3(vector.x, 0, vector.y));

        positions.RemoveAt(positionIndex);
    }

    private void CreateMissileAssist(PositionParameters[] _positionParameters, int _buildingCounter)
    {
        positionsMissileAssist.Clear();

        foreach (PositionParameters pos in _positionParameters)
        {
            if (!pos.busy)
            {
                positionsMissileAssist.Add(pos.xCell);
            }
        }

        int positionIndex = UnityEngine.Random.Range(0, positionsMissileAssist.Count);
        Vector2 vector = positionsMissileAssist[positionIndex];

        // Placed slightly above ground level; ItemHandler may still roll not to spawn it.
        itemHandler.CreateMissileAssist(new Vector3(vector.x, 0.25f, vector.y));

        positionsMissileAssist.RemoveAt(positionIndex);
    }


    /// <summary>
    /// Converts the cell's 2D coordinate to world space with y at 0, looking the component up on
    /// each call.
    /// </summary>
    private void CreatePortal(Vector2 _position)
    {
        mainCamera.GetComponent<PortalLogistic>().CreatePortal(new Vector3(_position.x, 0, _position.y));
    }

    private void CreateQuestion(Vector2 _position)
    {
        mainCamera.GetComponent<QuestionLogistic>().CreateQuestion(new Vector3(_position.x, 0, _position.y));
    }
}
