/*
 * Inspector context-menu commands that each spawn one Corpse, Spider or Vampire at spawnPosition
 * through Enemy.CreateEnemy.
 */
using UnityEngine;
public class TestEnemyController : MonoBehaviour
{
    private EnemyController enemyController;
    public Transform spawnPosition;
    public int buildingNum;
    public int roomNum = 1;
    public int MaxAttackers = 10; //Cantidad de enemigos que pueden atacar
    /// <summary>
    /// ContextMenu puts this method in the component's inspector menu, so it can be run by hand
    /// without any code calling it.
    /// </summary>
    [ContextMenu("Create Corpse")]
    public void CreateCorpse()
    {
        // spawnPosition must be assigned in the inspector, because its position is read directly.
        GameObject CorpseObj = Enemy.CreateEnemy(spawnPosition.position, EnemyType.Corpse, enemyController);
    }
    [ContextMenu("Create Spider")]
    public void CreateSpider()
    {
        GameObject SpiderObj = Enemy.CreateEnemy(spawnPosition.position, EnemyType.Spider, enemyController);
    }
    [ContextMenu("Create Vampire")]
    public void CreateVampire()
    {
        GameObject VampireObj = Enemy.CreateEnemy(spawnPosition.position, EnemyType.Vampire, enemyController);
    }
}
