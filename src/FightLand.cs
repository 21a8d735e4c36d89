/*
 * Spawns one monster at a random point inside this area. InitMonster first destroys any monster
 * still held, then reads the monster id from the game manager's fight data. It picks a position
 * with InitLand, builds the monster through CreateMonster, and keeps the result in the monster
 * field so the next call can replace it.
 */
using UnityEngine;
using UnityEngine.UI;


public class FightLand : MonoBehaviour
{
    public Vector2 Size;

    float xMin;
    float xMax;
    float yMin;
    float yMax;

    GameObject monster;
    public Vector3 InitLand()
    {
        // The bounds are inset 10 units on each side, and Size.y measures along world z. Example:
        // a centre x of 0 with Size.x 100 gives xMin -40 and xMax 40.
        xMin = transform.position.x - Size.x / 2 + 10;
        xMax = transform.position.x + Size.x / 2 - 10;
        yMin = transform.position.z - Size.y / 2 + 10;
        yMax = transform.position.z + Size.y / 2 - 10;


        float x = 0;
        float y = 0;
        float z = 0;

        x = Random.Range(xMin, xMax);
        z = Random.Range(yMin, yMax);
        // y stays 0, so the spawn point sits at world height 0 whatever this object's own height
        // is.
        return new Vector3(x, y, z);

    }
    public void DestoryMonster()
    {
        Destroy(monster);
    }

    /// <summary>
    /// 刷新怪物
    /// </summary>
    public void InitMonster()
    {
        if (monster != null)
        {
            DestoryMonster();
        }

        string MonsterId = GameManager.Instance.FightData.MonsterId;
        monster = CreateMonster(MonsterId, InitLand());
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    public GameObject CreateMonster(string MonsterId, Vector3 testPos)
    {
        // The prefab name is fixed, so MonsterId only sets the component's id, not which model is
        // loaded.
        GameObject monster = GameObjectManager.CreateGameObject("mantis", null);
        monster.transform.position = testPos;
        FightMonster fightMonster = monster.AddComponent<FightMonster>();



        fightMonster.UUID = IdGenerater.GenerateId();
        fightMonster.m_nMonsterID = MonsterId;
        fightMonster.Init();


        // The state is set after Init, so it replaces whatever state Init leaves.
        fightMonster.currentState = MonsterState.Chase;
      



        return monster;

    }
}
