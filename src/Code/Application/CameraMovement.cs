/*
 * Moves the main camera to a waypoint's world position and leaves its rotation unchanged.
 * Camera.main is cached in Start, so moveCameraToWaypoint must not run before Start.
 */
using UnityEngine;

    public class CameraMovement : MonoBehaviour
    {

        private Camera mainCamera;

        public GameObject waypoints;


        public void Start()
        {
            mainCamera = Camera.main;
            mainCamera.enabled = true;
        }



        public void moveCameraToWaypoint(GameObject waypoint)
        {
            if(waypoint.transform.position != mainCamera.transform.position)
                mainCamera.transform.position = waypoint.transform.position;
        }
      }
