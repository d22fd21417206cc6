// Stand-in for Unity's Application: Quit, which raises `quitting`; the command console then ends its run.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
