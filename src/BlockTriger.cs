/*
 * Marks one road block: when the player enters its trigger, it asks the MapGenerator to lay the
 * next block and to spawn traffic and enemies. A one-second check removes the block once the
 * player is more than 35 units past it.
 */
using UnityEngine;
using System.Collections;

public class BlockTriger : MonoBehaviour
{

    private MapGenerator mg;
    private Transform player;
	void Start ()
    {
        mg = FindObjectOfType<MapGenerator>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine("LifeTime");
	}
    void OnTriggerEnter(Collider coll)             //Генерация нового блока + спавним новых соперников
    {
        if (coll.CompareTag("Player"))
        {
            mg.Spawn();
            mg.CarSpawn();
            mg.EnemySpawn();          
        }
    }
    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(1f);
        if (player.position.z - transform.position.z > 0)
        {
            if (player.position.z - transform.position.z > 35)
            {
                Destroy(this.gameObject);
            }
        }
        StartCoroutine("LifeTime");
    }
}
