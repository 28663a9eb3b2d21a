/*
 * Level failed screen; it shows and hides only through the Panel base.
 */
using UnityEngine;

namespace Bus_UI
{
    public class LevelFailPanel : Panel
    {
    }
}
