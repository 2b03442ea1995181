/*
 * While the pointer drags this element, turner turns by the mouse axes (vertical about X,
 * horizontal about Y), scaled by speed and frame time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FullTurn : MonoBehaviour, IDragHandler
{
    [SerializeField] private GameObject turner;
    [SerializeField] private float speed = 1f;

    public void OnDrag(PointerEventData eventData)
    {
        turner.transform.Rotate(new Vector3(Input.GetAxis("Mouse Y"), -Input.GetAxis("Mouse X"), 0) * Time.deltaTime * speed);
    }
}
