/*
 * Moves a water carrier through a numbered cycle stored in its WaterItem, saving the item to
 * GameManager.waterData after each change. At its building it sits empty (0) or full (1) with the
 * nav agent off and the building as parent. When SurplusTime runs out, it walks empty toward a
 * random edge point (2). Once there, it is hidden for a table-set time (3), then walks full back
 * to its building (4). ToWater restarts the full stay and grants a resource, and ChangeState
 * applies the models, position and parent for each state.
 */
using UnityEngine;
using UnityEngine.AI;

public class WaterAir : MonoBehaviour {

    public WaterItem waterItem;
    private GameObject empty;
    private GameObject full;
    private Vector3 target;
    public NavMeshAgent navMeshAgent;        //允许Agent组件
    /// <summary>
    /// Delay before the agent is first sent toward its target; Start sets it to one second.
    /// </summary>
    private float time;
    /// <summary>
    /// Set once SetDestination has been issued, so each trip sends its destination only once; it is
    /// cleared when state 2 or state 4 begins.
    /// </summary>
    private bool isMesh;

    void Awake()
    {
        // Awake finds both child models, so they exist before Init calls ChangeState.
        full = transform.Find("man").gameObject;
        empty = transform.Find("kong").gameObject;
    }

    private void Start()
    {
        time = 1;
    }
    public void Init(WaterItem water)
    {
        waterItem = water;
        if (GameManager.Instance.waterData != null)
        {
            GameManager.Instance.waterData.UpDataValue(waterItem);
        }
        target = waterItem.target;
        ChangeState(waterItem);
    }

    void ChangeState(WaterItem waterItem)
    {
        switch(waterItem.State)
        {
            //等待
            case 0:
                EnableCom(waterItem.pos);
                full.gameObject.SetActive(false);
                empty.gameObject.SetActive(true);
                this.transform.localPosition = waterItem.pos;
                break;
            case 1:
                EnableCom(waterItem.pos);
                full.gameObject.SetActive(true);
                empty.gameObject.SetActive(false);
                this.transform.localPosition = waterItem.pos;
                break;
            case 2:
                empty.gameObject.SetActive(true);
                full.gameObject.SetActive(false);
                break;
            case 3:
                empty.gameObject.SetActive(false);
                full.gameObject.SetActive(false);
                // State 3 hides both models and moves the carrier to a fresh random edge point. It
                // zeroes target so that the timer branch in Update can later advance the state.
                GetPos();
                this.transform.position = target;
                if(navMeshAgent.hasPath)
                {
                    navMeshAgent.ResetPath();
                    navMeshAgent.path.ClearCorners();
                }
                target = Vector3.zero;
                break;
            case 4:
                full.gameObject.SetActive(true);
                empty.gameObject.SetActive(false);
                break; 
        }
    }

    void Update()
    {
        // The carrier stands upright at the building and tilts 45 degrees on X while away from it.
        if(waterItem.State==1 || waterItem.State == 0)
        {
            this.transform.localEulerAngles = new Vector3(0,0,0);
        }
        else
        {
            this.transform.localEulerAngles = new Vector3(45, 0, 0);
        }

        time -= Time.deltaTime;
        if (time < 0&& !isMesh)
        {
            if (waterItem.State == 2 || waterItem.State == 4)
            {
                isMesh = true;
                navMeshAgent.enabled = true;
                navMeshAgent.SetDestination(waterItem.target);
            }
        }

        waterItem.SurplusTime -= Time.deltaTime;

        // Arriving within one unit ends the outbound trip, and state 3 starts with its time read
        // from constant Con0037.
        if (waterItem.State == 2 && Vector3.Distance(this.transform.position, target) <= 1)
        {
            waterItem.State++;
            target = Vector3.zero;
            waterItem.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0037").m_Note);
            GameManager.Instance.waterData.UpDataValue(waterItem);
            ChangeState(waterItem);
        }


        // Timer-driven steps need target to be zero. During states 2 and 4, target holds the
        // destination, so those states are not advanced here.
        if (waterItem.SurplusTime <= 0&& target == Vector3.zero)
        {

            if (waterItem.State == 4)
            {
                waterItem.State = 1;
            }
            else
            {
                waterItem.State++;
            }

            // Entering state 2 picks a random edge point, detaches from the building and turns the
            // agent on. Entering state 4 heads for the building's position from BuildData.
            if (waterItem.State == 2)
            {
                isMesh = false;
                GetPos();
                ResetCom();
                waterItem.target = target;
            }
            else if (waterItem.State == 4)
            {
                isMesh = false;
                waterItem.target = target = GameManager.Instance.BuildData.GetBuildPos(waterItem.BelongUUID);
            }
           
            GameManager.Instance.waterData.UpDataValue(waterItem);
             
            ChangeState(waterItem);
        }

    }
    void GetPos()
    {
        // Half the time the point lies on a side edge (x = ±33.5, z from -25 to 24); otherwise it
        // lies on the near or far edge (z = ±25, x anywhere from -33.5 to 33.5).
        int ran = Random.Range(0, 2);
        if (ran == 0)
        {
            target = new Vector3(Random.Range(0, 2) == 0 ? 33.5f : -33.5f, 0, Random.Range(-25, 25));
        }
        else
        {
            target = new Vector3(Random.Range(-33.5f,33.5f) , 0, Random.Range(0, 2) == 0 ? -25 : 25);
        }

    }
    //关闭Agent组件并挂到所属建筑下
    public void EnableCom(Vector3 pos)
    {
        // If BuildData or the parent building is missing, only the agent is switched off and the
        // carrier keeps its parent.
        navMeshAgent.enabled = false;
        if (GameManager.Instance.BuildData != null)
        {
            var BuildInfo = GameManager.Instance.BuildData.GetParent(waterItem.BelongUUID);
            if (BuildInfo != null)
            {
                transform.parent = BuildInfo.transform;
                // The carrier is registered with the building once.
                if (!BuildInfo.waterList.Contains(this.gameObject))
                    BuildInfo.waterList.Add(this.gameObject);
                this.transform.localPosition = pos;
                transform.localScale = Vector3.one;
            }
        }
    }
    //开启Agent组件
    public void ResetCom()
    {
        // Puts the carrier under the shared water parent before the agent is switched on.
        this.transform.SetParent(GameManager.Instance.waterParent.transform);
        navMeshAgent.enabled = true;
    }

    //开始补水
    public void ToWater(Vector3 pos)
    {
        // Grants resource Amg101004 at the count in constant Con0039; the full stay then lasts the
        // number of seconds in Con0038.
        waterItem.State = 1;
        int count = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0039").m_Note);
        GameManager.Instance.SpecialResourceData.AddSpecialResource("Amg101004", count, 101);
        waterItem.pos = pos;
        waterItem.SurplusTime = int.Parse(DataGenerateManager<ConstTableGenerate>.GetData("Con0038").m_Note);
        target = Vector3.zero;
        this.transform.localScale = Vector3.one;
        waterItem.target = Vector3.zero;
        ChangeState(waterItem);
        GameManager.Instance.waterData.UpDataValue(waterItem);
    }
}
