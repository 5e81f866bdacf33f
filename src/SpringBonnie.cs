/*
 * Gives other code a link to Spring Bonnie's same-room music component.
 */
using UnityEngine;

public class SpringBonnie : MonoBehaviour
{
    public SameRoomMusic sameRoomMusic;
}
