using System;
using UnityEngine;
/// <summary>
/// Flies forward and, while visible with a player assigned, fires a three-bullet spread at the
/// player every 1.5 seconds.
/// </summary>
[Serializable]
public class Boss_js : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Renderer renderedMesh;
    public Transform playerTransform;
    private float bulletTimer;
    public Boss_js()
    {
    }
    public virtual void Start()
    {
        if (this.renderer)
            renderedMesh = this.renderer;
    }
    public virtual void Update()
    {
        // With no renderer found in Start and none set in the inspector, the boss destroys itself
        // on its first Update.
        if (!renderedMesh)
            UnityEngine.Object.Destroy(this.gameObject);
        else
        {
            this.transform.Translate(Vector3.forward * 5f * Time.deltaTime);
            // bulletTimer starts at zero, so the first volley can fire once Time.time passes 1.5.
            if (playerTransform && renderedMesh.isVisible && Time.time > bulletTimer + 1.5f)
            {
                GameObject gameObject;
                gameObject = (GameObject)((GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity));
                gameObject.transform.LookAt(playerTransform);
                gameObject.tag = "Enemy";
                gameObject = (GameObject)((GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity));
                // The side bullets aim 10 units left and right of the player on x to widen the
                // spread.
                gameObject.transform.LookAt(new Vector3(playerTransform.position.x - 10f, playerTransform.position.y, playerTransform.position.z));
                gameObject.tag = "Enemy";
                gameObject = (GameObject)((GameObject)UnityEngine.Object.Instantiate(bulletPrefab, this.transform.position, Quaternion.identity));
                gameObject.transform.LookAt(new Vector3(playerTransform.position.x + 10f, playerTransform.position.y, playerTransform.position.z));
                gameObject.tag = "Enemy";
                bulletTimer = Time.time;
            }
        }
    }
    public virtual void Main()
    {
    }
}
