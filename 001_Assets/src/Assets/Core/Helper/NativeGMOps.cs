/*
 * Runs a named debug command; only "showfps" is handled, which shows the FPS display for a nonzero
 * param0 and hides it for 0.
 */
#region using

using UnityEngine;

#endregion

namespace Assets.Core.Helper
{
    public class NativeGMOps
    {
        static public void ExecuteGM(string type, int param0, int param1)
        {
            if (type == "showfps")
            {
                if (FPS.Instance != null)
                {
                    FPS.Instance.Show(param0 == 0 ? false : true);
                }
            }
        }
    }
}
