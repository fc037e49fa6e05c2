/*
 * Hosts IronPython from C#. It writes and loads a one-line script defining a list, then 200000
 * times loads test.py, calls its members, prints the returned strings, and finally blocks on
 * console input.
 */
using IronPython.Hosting;
using IronPython.Runtime;
using Microsoft.Scripting.Hosting;
using System;
using System.Collections.Generic;
using System.Text;
namespace MyIPY
{
    class Program
    {
        static void Main(string[] args)
        {
            ScriptRuntime runtime = Python.CreateRuntime();
            // Written to and loaded from the base directory, whose script folder must already exist.
            System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + "script/1.py","A=[1,2,3,4]",Encoding.UTF8);
            // UseFile runs the script and returns its scope, so top-level names such as A are read
            // as dynamic members.
            dynamic _IronPythonScript = runtime.UseFile(System.AppDomain.CurrentDomain.BaseDirectory + "script/1.py");
            dynamic ddd = _IronPythonScript.A;
            for (int i = 0; i < 200000; i++)
            {
                // Each pass reloads test.py, which must define MyService, MyFunction, AAA and BBB,
                // or the dynamic access throws at runtime.
                dynamic _TestScript = runtime.UseFile(System.AppDomain.CurrentDomain.BaseDirectory + "test.py");
                var obj = _TestScript.MyService();
                string aaa = (string)obj.GetData("11");
                Console.WriteLine(aaa);
                aaa = (string)_TestScript.MyFunction("fff");
                // These casts throw if AAA is not a Python list or BBB is not a dict.
                PythonList a = (PythonList)_TestScript.AAA;
                PythonDictionary dd = (PythonDictionary)_TestScript.BBB;

                Console.WriteLine(aaa);
            }

            // Keeps the process alive after the loop.
            while (true)
            {
                Console.ReadLine();
            }
        }
    }
}
