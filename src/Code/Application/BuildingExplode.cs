/*
 * Makes a building object duplicate itself once. On the first frame number divisible by 100, it
 * spawns a copy with free physics and no BuildingManager. After frame 100, any instance whose
 * renderer a is not visible destroys itself.
 */
using UnityEngine;

//Script is being used by the prefab buildingExplosion
public class BuildingExplode : MonoBehaviour
{
    public Renderer a;
    bool run = false;

    void Update()
    {
        if (!run && Time.frameCount % 100 == 0)
        {
            GameObject clone = GameObject.Instantiate(gameObject, gameObject.transform.parent);
            run = true;
            // The clone starts with run false. Without this line it would duplicate itself again
            // at a later multiple of 100.
            clone.GetComponent<BuildingExplode>().run = true;

            //Destroys BuildingManager script from clone
            Destroy(clone.GetComponent<BuildingManager>());

            clone.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            clone.transform.localPosition = transform.localPosition;
        }
        if (Time.frameCount > 100 && !a.isVisible)
        {
            Destroy(gameObject);
        }
    }
}
