using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build index 1, the governor's room: it starts in walking mode, with the GovDoor 3 units north
    /// of the player leading back to the castle.
    /// </summary>
    public static class GovernorsRoom
    {
        public static void Build()
        {
            Box(Obj("Floor", null, 0f, -0.5f, 0f), 40f, 1f, 40f);
            SceneLoader loader = Castle.Loader();
            Castle.Player(0f, 0f);
            Castle.GovDoor(0f, 3f);
            Castle.Menu(loader, true, 0f);
        }
    }
}
