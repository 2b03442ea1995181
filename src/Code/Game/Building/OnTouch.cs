using UnityEngine;

public class OnTouch : MonoBehaviour
{
    private BuildingManager manager;
    private Camera camera;
    private Plane[] planes;


    // Start is called before the first frame update
    void Start()
    {
        manager = GetComponentInParent<BuildingManager>();
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Frustum planes face inward, so a distance under 50 to any plane means the piece is near
        // or beyond that edge, and it is pulled inward.
        planes = GeometryUtility.CalculateFrustumPlanes(camera);
        for(int i = 0; i < planes.Length; i++) {
            if (planes[i].GetDistanceToPoint(transform.position) < 50)
            {
                manager.MoveToMiddle();
                break;
            }
        }
    }
}
