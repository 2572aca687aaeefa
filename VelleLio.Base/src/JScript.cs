/*
 * Evaluates a JScript source string on one shared VsaEngine and turns the result into nested .NET
 * arrays. ConvertirEnArreglo evaluates under a static lock, then GetArray coerces the value to an
 * array of arrays and recursively replaces inner JScript array objects with converted arrays. A
 * null or empty string returns an empty array without touching the engine.
 */
using System;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;

namespace VelleLio.Base
{
    public class JScript
    {
        /// <summary>
        /// Created once per process and shared by every call, which is why evaluation is serialized
        /// through EngineLock.
        /// </summary>
        private static VsaEngine Engine = VsaEngine.CreateEngine();
        private static readonly object EngineLock = new object();

        public static System.Array[] ConvertirEnArreglo(string codigo)
        {
            System.Array[] arreglos;
            if (!String.IsNullOrEmpty(codigo))
            {
                lock (EngineLock)
                {
                    var result = (object)EvalJScript(codigo);
                    arreglos = GetArray(result);
                }
            }
            else
            {
                arreglos = new System.Array[0];
            }
            return arreglos;
        }

        public static System.Array[] GetArray(object result)
        {
            var arreglos = (System.Array[])Microsoft.JScript.Convert.Coerce(result, typeof(System.Array[]));
            for (int j = 0; j < arreglos.Length; j++)
            {
                if (arreglos[j].Length > 0)
                {
                    for (int h = 0; h < arreglos[j].Length; h++)
                    {
                        var sub = arreglos[j].GetValue(h) as Microsoft.JScript.ArrayObject;
                        if (sub != null)
                        {
                            // Converts the inner JScript array with the same coercion and replaces
                            // the element in place.
                            arreglos[j].SetValue(GetArray(sub), h);
                        }
                    }
                }
            }
            return arreglos;
        }

        private static object EvalJScript(string JScript)
        {
            object o = null;
            o = global::Microsoft.JScript.Eval.JScriptEvaluate(JScript, null, Engine);
            return o;
        }
    }
}
