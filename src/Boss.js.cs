/*
 * Moves this object forward at five units per second. While its renderer is visible and a player
 * transform is set, it fires a three-bullet spread of Enemy-tagged bullets at most once every 1.5
 * seconds. It destroys itself on any frame where it has no renderer.
 */
using System;
using UnityEngine;
[Serializable]
public class Boss_js : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Renderer renderedMesh;
    public Transform playerTransform;
    private float bulletTimer;
    public virtual void Start()
    {
        // When this object has its own renderer, that renderer replaces any one assigned in the
        // Inspector.
        if (this.renderer)
            renderedMesh = this.renderer;
    }
    public virtual void Update()
    {
        // If neither Start nor the Inspector supplied a renderer, the object is removed on its
        // first Update.
        if (!renderedMesh)
            UnityEngine.Object.Destroy(this.gameObject);
        else
        {
            this.transform.Translate(Vector3.forward * 5f * Time.deltaTime);
            // bulletTimer starts at zero, so the first volley can fire once Time.time passes 1.5
            // and the renderer is visible to a camera.
            if (playerTransform && renderedMesh.isVisible && Time.time > bulletTimer + 1.5f)
            {
                GameObject bullet;
                bullet = (GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
                bullet.transform.LookAt(playerTransform);
                bullet.tag = "Enemy";
                bullet = (GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
                // The two side bullets aim 10 units left and right of the player on the x axis,
                // which spreads the volley.
                bullet.transform.LookAt(new Vector3(playerTransform.position.x - 10f, playerTransform.position.y, playerTransform.position.z));
                bullet.tag = "Enemy";
                bullet = (GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
                bullet.transform.LookAt(new Vector3(playerTransform.position.x + 10f, playerTransform.position.y, playerTransform.position.z));
                bullet.tag = "Enemy";
                // Reset after the volley, so the 1.5 second gap counts from the last shot.
                bulletTimer = Time.time;
            }
        }
    }
}
