/*
 * On Awake, stores itself in a static field and builds a fresh IronPython engine. The engine loads
 * the assembly holding ToborControler and the one holding Vector3, then runs "import
 * ToborControler" in a new scope. Engine and scope are static, so each restart replaces them for
 * every caller.
 */
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using UnityEngine;

public class testScript : MonoBehaviour
{
    public static testScript _instance;
    public static ScriptEngine localEngine;
    public static ScriptScope scope;

    void Awake()
    {
        _instance = this;
        restartScriptEngine();
    }

    public void restartScriptEngine()
    {
        localEngine = Python.CreateEngine();
        localEngine.Runtime.LoadAssembly(typeof(ToborControler).Assembly);
        localEngine.Runtime.LoadAssembly(typeof(Vector3).Assembly);
        scope = localEngine.CreateScope();
        localEngine.Execute("import ToborControler", scope);
    }
}
