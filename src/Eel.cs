/*
 * Enemy that swims a curved 15-second path from its spawn point, through a random waypoint 10 to
 * 15 units to the left, to where the player was at activation.
 */
using UnityEngine;
using DG.Tweening;
public class Eel : Enemy
{
    public override void InitEnemy()
    {
        
        base.InitEnemy();
    }
    public override void Activate()
    {
        base.Activate();

        Vector3 waypoint = transform.position;
        waypoint.x = Random.Range(transform.position.x - 10, transform.position.x - 15);
        waypoint.y = Random.Range(-4f, 4f);
        // Path points are captured once, so later player movement does not retarget the eel.
        waypoint.z = 1;
        transform.DOKill();
        transform.DOPath(
            new Vector3[] {transform.position, waypoint, Game.Instance.m_PlayerVehicle.transform.position},
            15, PathType.CatmullRom, PathMode.Sidescroller2D,10).SetEase(Ease.Linear).SetLookAt(-3, -transform.forward);

       
       
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 1);
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        transform.DOKill();
    }
   
}
