/*
 * A static flag that the title-extras scene sets before building.
 */
using UnityEngine;

public class ExtrasPanel : MonoBehaviour
{
    public static bool FromExtraMenu;
}
