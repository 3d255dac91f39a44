/*
 * An arrow projectile that runs the base bullet's shot handling, then turns about the z axis to
 * point at its target.
 */
#region

using UnityEngine;

#endregion

public class ArrowBeh : BulletBeh {
    #region Unity lifecycle

    protected override void Awake() {
        base.Awake();
    }

    // Update is called once per frame
    private void Update() {
    }

    #endregion

    protected override void Shot(ref GameObject targetEnemy) {
        base.Shot(ref targetEnemy);
        var vy = target.transform.position.y - transform.position.y;
        var vx = target.transform.position.x - transform.position.x;
        // Atan2 returns radians from -π to π, converted to degrees; e.g. vx=-1, vy=1 gives 135.
        var angle = Mathf.Atan2(vy, vx)*180/Mathf.PI;
        transform.Rotate(new Vector3(0, 0, angle));
    }
}
