// Stand-in helper (no outside counterpart): runs an SDK's reply on the next frame of StandIn.Engine, as a device would.
using System;

namespace StandIn {
    public static class Later {
        public static void Run(Action action) {
            Action once = null;
            once = () => {
                Engine.Frame -= once;
                action();
            };
            Engine.Frame += once;
        }
    }
}
