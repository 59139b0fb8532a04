// Stand-in for the on-screen joystick asset: the axes hold what the host set.
using System.Collections.Generic;

public static class ETCInput {

    public static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName) {
        float value;
        axes.TryGetValue(axisName, out value);
        return value;
    }

}
