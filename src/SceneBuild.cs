/*
 * Builds a level from a text grid and answers the grid questions Player asks. Init loads the
 * current level's text asset, parses it into listAction and loads one of two scenes by grid size.
 * The sceneLoaded handler subscribed in Awake then places the ground, walls, randomly chosen
 * barrels and boxes, grass tiles and the player. Placed objects come from a catch list of parked
 * instances when one is free, and Remove methods park them again; removing as many grass tiles as
 * were built ends the level. Reset parks everything and clears the grid, which must happen before
 * the next Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneBuild : MonoBehaviour
{
    private TextAsset m_ActionAsset;

    private GameObject m_ActionMgr;
    private GameObject m_GressRoot;
    private GameObject m_PlayerRoot;
    private GameObject m_GroundRoot;
    private GameObject m_WallRoot;

    public Player m_Player;

    Td_Action.Param m_TdAction;

    /// <summary>
    /// gressCount is the number of grass tiles built, curGressCount the number removed since;
    /// reaching gressCount while Gaming ends the level.
    /// </summary>
    int gressCount = 0;
    int curGressCount = 0;

    GameObject m_Ground;

    /// <summary>
    /// Each object kind has an active list and a catch list: Build methods take the front catch
    /// entry or make a new one, Remove methods hide it, park it at x = 10000 and append it to the
    /// catch list.
    /// </summary>
    List<GressItem> m_GressItemList = new List<GressItem>();
    List<GressItem> m_GressItemCatchList = new List<GressItem>();

    List<WallItem> m_WallList = new List<WallItem>();
    List<WallItem> m_WallCatchList = new List<WallItem>();

    private List<GameObject> m_GroundList = new List<GameObject>();
    private List<GameObject> m_GroundCatchList = new List<GameObject>();

    private List<GameObject> m_FlowerList = new List<GameObject>();
    private List<GameObject> m_FlowerCatchList = new List<GameObject>();

    private List<GameObject> m_BucketList = new List<GameObject>();
    private List<GameObject> m_BucketCatchList = new List<GameObject>();

    private List<GameObject> m_BoxList = new List<GameObject>();
    private List<GameObject> m_BoxCatchList = new List<GameObject>();


    /// <summary>
    /// Each "&amp;" cell gets rowByLine squared grass tiles, so one at 1.
    /// </summary>
    int rowByLine = 1;

    /// <summary>
    /// Grid of one-character strings indexed [row][column]; row 0 is the last non-empty line of the
    /// level file, so rows count upward.
    /// </summary>
    public List<List<string>> listAction = new List<List<string>>();

    void Awake()
    {
        m_ActionMgr = new GameObject("ActionMgr");
        m_ActionMgr.transform.parent = Singleton.Instance.transform;

        m_GressRoot = new GameObject("GressRoot");
        m_GressRoot.transform.parent = m_ActionMgr.transform;

        m_WallRoot = new GameObject("WallRoot");
        m_WallRoot.transform.parent = m_ActionMgr.transform;


        m_GroundRoot = new GameObject("GroundRoot");
        m_GroundRoot.transform.parent = m_ActionMgr.transform;

        // Every scene load, not only those started by Init, runs the build.
        SceneManager.sceneLoaded += SceneManager_SceneLoaded;
    }

    public void Init()
    {
        m_TdAction = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);

        // The level text is loaded from Resources under ActionAsset by the table entry's Id.
        m_ActionAsset = Resources.Load("ActionAsset/" + m_TdAction.Id) as TextAsset;

        // InitAction appends rows, so listAction must be empty here; Reset clears it.
        InitAction(m_ActionAsset);

        // Grids over 25 rows or over 10 columns in row 0 use scene "StartUp_02", others "StartUp";
        // e.g. 30 by 8 goes to StartUp_02. When that scene is already active no load happens, so
        // the build handler is called directly.
        if (listAction.Count > 25 || listAction[0].Count > 10)
        {
            if (SceneManager.GetActiveScene().name == "StartUp_02")
            {
                SceneManager_SceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
            }
            else
            {
                SceneManager.LoadScene("StartUp_02");
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "StartUp")
            {
                SceneManager_SceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
            }
            else
            {
                SceneManager.LoadScene("StartUp");
            }
        }
    }

    /// <summary>
    /// Runs after any scene load, and from Init when the level's scene is already active, so the
    /// level must already be parsed; levels taller than 25 rows get the faster player speed.
    /// </summary>
    private void SceneManager_SceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        // Building comes first because m_Player is only created by BuildAction, on the first "%"
        // cell; a level without one leaves it null here.
        BuildAction();
        // Only the row count matters here; a grid that is wide but not tall keeps speed 3.
        if (listAction.Count > 25)
        {
            m_Player.totalSpeed = 5f;
        }
        else
        {
            m_Player.totalSpeed = 3f;
        }
    }

    void InitAction(TextAsset actionInfo)
    {
        string[] allLine = actionInfo.text.Split('\n');

        // Walking lines from the end makes the file's bottom line row 0; blank lines are skipped,
        // and "\r" is stripped so CRLF files parse like LF ones.
        for (int i = allLine.Length - 1; i >= 0; i--)
        {
            if (string.IsNullOrEmpty(allLine[i]))
            {
                continue;
            }
            else
            {
                List<string> itemList = new List<string>();

                string texItem = allLine[i].Replace("\r", string.Empty);
                for (int j = 0; j < texItem.Length; j++)
                {
                    itemList.Add(texItem[j].ToString());
                }
                listAction.Add(itemList);
            }
        }
    }

    void BuildAction()
    {
        // The camera is set up from the column count of row 0.
        Singleton.Instance.m_GameMgr.m_CameraControl.Init(m_ActionMgr, listAction[0].Count);

        // The ground is made once and reused; its scale matches the grid and the texture tiles
        // once per two cells, e.g. 8 columns by 9 rows gives scale (8, 9, 1) and tiling (4, 4.5).
        if (m_Ground == null)
        {
            m_Ground = Gutil.InstanceGameObject(PathMgr.pathGround, m_GroundRoot);
            m_Ground.transform.localPosition = new Vector3(0, 0.01f, -0.5f);
        }
        m_Ground.SetActive(true);
        m_Ground.transform.localScale = new Vector3(listAction[0].Count, listAction.Count, 1f);

        m_Ground.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(listAction[0].Count / 2f, listAction.Count / 2f);

        // Both key 1 and key 2 are always present in the returned dictionary, which the lookups
        // below rely on.
        Dictionary<int, List<int>> bucketNum = GetBucketNum();

        /********build action************/
        for (int row = 0; row < listAction.Count; row++)
        {
            for (int line = 0; line < listAction[row].Count; line++)
            {
                // A wall cell's flat index is row times row 0's width plus column, e.g. row 2,
                // column 3 of an 8 wide grid is 19; GetBucketNum uses each row's own width, so the
                // two agree when all rows are as wide as row 0.
                if (listAction[row][line] == "*")
                {
                    bool moveable = true;
                    if (bucketNum[1].Count > 0)
                    {
                        bool removeable = false;
                        for (int i = 0; i < bucketNum[1].Count; i++)
                        {
                            if (bucketNum[1][i] == (row * listAction[0].Count + line))
                            {
                                removeable = true;
                                // Removing with i-- drops every copy of the index, since the
                                // random picks may repeat a cell.
                                bucketNum[1].RemoveAt(i);
                                i--;
                            }
                        }

                        if (removeable)
                        {
                            GameObject bucketObj = BuildBucket();
                            bucketObj.transform.localPosition = ConvertXyToPos(new Vector2Xy(row, line));
                            // A chosen cell gets no wall object; one listed under both keys gets
                            // both a barrel and a box. It stays "*" in listAction, so movement
                            // still treats it as blocked.
                            moveable = false;
                        }
                    }

                    if (bucketNum[2].Count > 0)
                    {
                        bool removeable = false;
                        for (int i = 0; i < bucketNum[2].Count; i++)
                        {
                            if (bucketNum[2][i] == (row * listAction[0].Count + line))
                            {
                                removeable = true;
                                bucketNum[2].RemoveAt(i);
                                i--;
                            }
                        }

                        if (removeable)
                        {
                            moveable = false;
                            GameObject bucketObj = BuildBox();
                            bucketObj.transform.localPosition = ConvertXyToPos(new Vector2Xy(row, line));
                        }
                    }

                    if (moveable)
                    {
                        WallItem wallObj = BuildWall();
                        wallObj.transform.localPosition = ConvertXyToPos(new Vector2Xy(row, line));
                    }

                }

                if (listAction[row][line] == "&")
                {
                    // Each tile is counted in gressCount, which RemoveGressItem compares against
                    // to end the level.
                    for (int k = 0; k < rowByLine * rowByLine; k++)
                    {
                        GressItem gressObj = BuildGressItem();
                        gressObj.transform.localPosition = ConvertXyToPos(new Vector2Xy(row, line));
                        // Init with the position runs after placement and resets the tile's
                        // pieces, needed for tiles reused from the catch list.
                        gressObj.Init(new Vector2Xy(row, line));
                        gressCount++;
                    }


                }

                if (listAction[row][line] == "%")
                {
                    // The player is created once and then only moved to the "%" cell on later
                    // builds.
                    if (m_Player == null)
                    {
                        GameObject playerObj = Gutil.InstanceGameObject(PathMgr.pathPlayer, m_ActionMgr);
                        m_Player = playerObj.AddComponent<Player>();
                    }
                    m_Player.transform.localPosition = ConvertXyToPos(new Vector2Xy(row, line));
                    m_Player.Init();
                }


            }
        }

    }

    /// <summary>
    /// Picks random wall cells as flat indices: key 1 for barrels and key 2 for boxes. Random.Range
    /// with int bounds excludes the maximum, so any wall in the list may be chosen, and an empty
    /// list throws.
    /// </summary>
    Dictionary<int, List<int>> GetBucketNum()
    {
        Dictionary<int, List<int>> bucketDic = new Dictionary<int, List<int>>();

        List<int> arrayList = new List<int>();

        for (int row = 0; row < listAction.Count; row++)
        {
            for (int line = 0; line < listAction[row].Count; line++)
            {
                if (listAction[row][line] == "*")
                {
                    // Same flat index the build loop matches against.
                    arrayList.Add(row * listAction[row].Count + line);
                }

            }
        }

        // Levels of at most 9 rows and 8 columns get one barrel cell and two box picks; other
        // levels get two barrel picks and 1 to 3 box picks. Each collision with box1 is redrawn
        // only once, so picks can still coincide.
        if (listAction.Count <= 9 && listAction[0].Count <= 8)
        {
            int box1 = arrayList[Random.Range(0, arrayList.Count)];
            bucketDic.Add(1, new List<int>() { box1 });


            int box2 = arrayList[Random.Range(0, arrayList.Count)];
            if (box2 == box1)
            {
                box2 = arrayList[Random.Range(0, arrayList.Count)];
            }
            bucketDic.Add(2, new List<int>() { box2 });


            int boxPoint = arrayList[Random.Range(0, arrayList.Count)];
            if (boxPoint == box1)
            {
                boxPoint = arrayList[Random.Range(0, arrayList.Count)];
            }


            bucketDic[2].Add(boxPoint);
        }
        else
        {
            int box1 = arrayList[Random.Range(0, arrayList.Count)];
            bucketDic.Add(1, new List<int>() { box1 });

            int bucketPoint = arrayList[Random.Range(0, arrayList.Count)];
            if (bucketPoint == box1)
            {
                bucketPoint = arrayList[Random.Range(0, arrayList.Count)];
            }

            bucketDic[1].Add(bucketPoint);


            // Random.Range with int bounds returns 1, 2 or 3 here.
            int boxPointNum = Random.Range(1, 4);
            if (boxPointNum == 4)
            {
                boxPointNum--;
            }

            for (int i = 0; i < boxPointNum; i++)
            {
                int boxPoint = arrayList[Random.Range(0, arrayList.Count)];
                // The first box pick creates key 2; later picks append to it.
                if (bucketDic.ContainsKey(2))
                {
                    bucketDic[2].Add(boxPoint);
                }
                else
                {
                    bucketDic.Add(2, new List<int>() { boxPoint });
                }
            }
        }

        return bucketDic;
    }

    /// <summary>
    /// Same size split as GetBucketNum: small grids get 1 or 2 by a coin flip, others 1 to 3.
    /// </summary>
    int GetBoxNum()
    {
        if (listAction.Count <= 9 && listAction[0].Count <= 8)
        {
            return Random.value > 0.5f ? 1 : 2;
        }
        else
        {
            int boxNum = Random.Range(1, 4);
            if (boxNum == 4)
            {
                boxNum--;
            }
            return boxNum;
        }
    }

    GressItem BuildGressItem()
    {
        GressItem tempItem = null;
        if (m_GressItemCatchList.Count > 0)
        {
            tempItem = m_GressItemCatchList[0];
            m_GressItemCatchList.RemoveAt(0);
        }
        else
        {
            // Random.Range(1, 5) gives 1 to 4, appended to pathGress to pick a prefab.
            int id = Random.Range(1, 5);
            if (id == 5)
            {
                id--;
            }
            GameObject gressObj = Gutil.InstanceGameObject(PathMgr.pathGress + id, m_GressRoot);
            tempItem = gressObj.AddComponent<GressItem>();
            // The parameterless Init runs only on a new tile; tiles from the catch list already
            // recorded their pieces.
            tempItem.Init();
        }

        // The error log fires if a tile handed out is already in the active list.
        if (!m_GressItemList.Contains(tempItem))
        {
            m_GressItemList.Add(tempItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + tempItem);
        }

        tempItem.gameObject.SetActive(true);
        return tempItem;
    }

    public void RemoveGressItem(GressItem gressItem)
    {
        if (m_GressItemList.Contains(gressItem))
        {
            m_GressItemList.Remove(gressItem);
        }

        gressItem.gameObject.SetActive(false);

        gressItem.transform.localPosition = new Vector3(10000, 0, 0);
        m_GressItemCatchList.Add(gressItem);
        curGressCount++;
        // Example: with 12 tiles built, the 12th removal while Gaming schedules GameEnd after 0.5
        // seconds through Invoke, which finds the method by name.
        if (curGressCount >= gressCount && Singleton.Instance.m_GameMgr.m_GameState == GameState.Gaming)
        {
            Invoke("GameEnd", 0.5f);
        }
    }

    void GameEnd()
    {
        // Setting Result through the property sends the win event in GameMgr before the gameplay
        // view closes and the result view opens.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Result;

        Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
        Singleton.Instance.m_UIMgr.Show(ViewName.Result, new ResultView());
    }

    WallItem BuildWall()
    {
        WallItem tempItem = null;

        if (m_WallCatchList.Count > 0)
        {
            tempItem = m_WallCatchList[0];
            m_WallCatchList.RemoveAt(0);
        }
        else
        {
            GameObject wallObj = Gutil.InstanceGameObject(PathMgr.pathWallItem, m_WallRoot);
            tempItem = wallObj.AddComponent<WallItem>();
        }

        if (!m_WallList.Contains(tempItem))
        {
            m_WallList.Add(tempItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + tempItem);
        }

        tempItem.gameObject.SetActive(true);

        return tempItem;
    }

    public void RemoveWall(WallItem wallItem)
    {
        if (m_WallList.Contains(wallItem))
        {
            m_WallList.Remove(wallItem);

        }

        wallItem.gameObject.SetActive(false);

        wallItem.transform.localPosition = new Vector3(10000, 0, 0);
        m_WallCatchList.Add(wallItem);
    }

    GameObject BuildFlower()
    {
        GameObject tempItem = null;
        if (m_FlowerCatchList.Count > 0)
        {
            tempItem = m_FlowerCatchList[0];
            m_FlowerCatchList.RemoveAt(0);
        }
        else
        {
            tempItem = Gutil.InstanceGameObject("Action/Gress/Flower_01", m_GressRoot);
        }

        if (!m_FlowerList.Contains(tempItem))
        {
            m_FlowerList.Add(tempItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + tempItem);
        }

        tempItem.SetActive(true);

        return tempItem;
    }

    public void RemoveFlower(GameObject flowerItem)
    {
        if (m_FlowerList.Contains(flowerItem))
        {
            m_FlowerList.Remove(flowerItem);

        }

        flowerItem.gameObject.SetActive(false);

        flowerItem.transform.localPosition = new Vector3(10000, 0, 0);
        m_FlowerCatchList.Add(flowerItem);
    }

    GameObject BuildBucket()
    {
        GameObject tempItem = null;
        if (m_BucketCatchList.Count > 0)
        {
            tempItem = m_BucketCatchList[0];
            m_BucketCatchList.RemoveAt(0);
        }
        else
        {
            tempItem = Gutil.InstanceGameObject(PathMgr.pathBucket, m_WallRoot);
        }

        if (!m_BucketList.Contains(tempItem))
        {
            m_BucketList.Add(tempItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + tempItem);
        }

        tempItem.SetActive(true);

        return tempItem;
    }

    public void RemoveBucket(GameObject bucketItem)
    {
        if (m_BucketList.Contains(bucketItem))
        {
            m_BucketList.Remove(bucketItem);

        }

        bucketItem.gameObject.SetActive(false);

        bucketItem.transform.localPosition = new Vector3(10000, 0, 0);
        m_BucketCatchList.Add(bucketItem);
    }
    GameObject BuildBox()
    {
        GameObject tempItem = null;
        if (m_BoxCatchList.Count > 0)
        {
            tempItem = m_BoxCatchList[0];
            m_BoxCatchList.RemoveAt(0);
        }
        else
        {
            tempItem = Gutil.InstanceGameObject(PathMgr.pathBox, m_WallRoot);
        }

        if (!m_BoxList.Contains(tempItem))
        {
            m_BoxList.Add(tempItem);
        }
        else
        {
            Debug.LogError("Gress Catch Error " + tempItem);
        }

        tempItem.SetActive(true);

        return tempItem;
    }

    public void RemoveBox(GameObject boxItem)
    {
        if (m_BoxList.Contains(boxItem))
        {
            m_BoxList.Remove(boxItem);

        }

        boxItem.gameObject.SetActive(false);

        boxItem.transform.localPosition = new Vector3(10000, 0, 0);
        m_BoxCatchList.Add(boxItem);
    }


    /// <summary>
    /// Only the adjacent cell is checked; Up is x + 1 because row 0 is the file's bottom line. A
    /// neighbour outside the grid throws, so the player must not stand on an edge cell facing out.
    /// </summary>
    public bool IsCanMove(Vector2Xy indexPos, InputType inputType)
    {
        switch (inputType)
        {
            case InputType.Up:
                return listAction[indexPos.x + 1][indexPos.y] != "*";
            case InputType.Down:
                return listAction[indexPos.x - 1][indexPos.y] != "*";
            case InputType.Left:
                return listAction[indexPos.x][indexPos.y - 1] != "*";
            case InputType.Right:
                return listAction[indexPos.x][indexPos.y + 1] != "*";
            default:
                return false;
        }
    }



    /// <summary>
    /// Walks from the current cell in the given direction until a "*" and returns the last open
    /// cell, e.g. moving Up from row 2 with a wall at row 5 ends on row 4. The Down and Left walks
    /// stop before index 0, so row 0 and column 0 are never targets.
    /// </summary>
    public Vector3 MovePos(Vector2Xy indexPos, InputType inputType)
    {
        Vector2Xy target = new Vector2Xy();

        switch (inputType)
        {
            case InputType.Up:
                for (int i = indexPos.x; i < listAction.Count; i++)
                {
                    if (listAction[i][indexPos.y] == "*")
                    {
                        break;
                    }
                    target = new Vector2Xy(i, indexPos.y);
                }
                break;
            case InputType.Down:
                for (int i = indexPos.x; i > 0; i--)
                {
                    if (listAction[i][indexPos.y] == "*")
                    {
                        break;
                    }
                    target = new Vector2Xy(i, indexPos.y);
                }
                break;
            case InputType.Left:
                for (int i = indexPos.y; i > 0; i--)
                {
                    if (listAction[indexPos.x][i] == "*")
                    {
                        break;
                    }

                    target = new Vector2Xy(indexPos.x, i);

                }
                break;
            case InputType.Right:
                for (int i = indexPos.y; i < listAction[indexPos.x].Count; i++)
                {
                    if (listAction[indexPos.x][i] == "*")
                    {
                        break;
                    }

                    target = new Vector2Xy(indexPos.x, i);
                }
                break;
        }

        return ConvertXyToPos(target);
    }

    public Vector2Xy ConvertPosToXy(Vector3 pos)
    {
        // x of the result holds the row and y the column. Example for 8 columns and 10 rows: the
        // offset is (3.5, 0, 5), so position (-1.5, 0, -2) becomes (2, 0, 3), which is row 3,
        // column 2; rounding snaps in-between positions to the nearest cell.
        Vector3 temPos = pos + new Vector3(listAction[0].Count / 2f - 0.5f, 0, listAction.Count / 2f);

        return new Vector2Xy(Mathf.RoundToInt(temPos.z), Mathf.RoundToInt(temPos.x));
    }

    public Vector3 ConvertXyToPos(Vector2Xy xy)
    {
        // Inverse of ConvertPosToXy: row 3, column 2 of the same grid gives (2 - 3.5, 0, 3 - 5) =
        // (-1.5, 0, -2). It uses the row's own width, which matches row 0 on rectangular grids.
        return new Vector3(xy.y, 0, xy.x) - new Vector3(listAction[xy.x].Count / 2f - 0.5f, 0, listAction.Count / 2f);
    }

    public void Reset()
    {
        // The i--, i++ update leaves i at 0, and each Remove takes the item out of its active
        // list, so the loop parks the first item until the list is empty.
        for (int i = 0; i < m_GressItemList.Count; i--, i++)
        {
            RemoveGressItem(m_GressItemList[i]);
        }

        for (int i = 0; i < m_WallList.Count; i--, i++)
        {
            RemoveWall(m_WallList[i]);
        }

        for (int i = 0; i < m_FlowerList.Count; i--, i++)
        {
            RemoveFlower(m_FlowerList[i]);
        }


        for (int i = 0; i < m_BucketList.Count; i--, i++)
        {
            RemoveBucket(m_BucketList[i]);
        }

        for (int i = 0; i < m_BoxList.Count; i--, i++)
        {
            RemoveBox(m_BoxList[i]);
        }

        // Counters are zeroed after the loops, because each RemoveGressItem above also raises
        // curGressCount.
        m_Ground.SetActive(false);
        gressCount = 0;
        curGressCount = 0;
        // Clearing the grid lets the next Init parse a fresh level; Reset needs a previous build,
        // since it uses m_Ground and m_Player.
        listAction.Clear();
        m_Player.Reset();
    }
}
