// Test helper: Driver.exe <assembly name> <type> <method> runs that test method in this process,
// whose folder is a copy of the app folder; a failure is printed and ends with exit code 1.
using System;
using System.Reflection;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        try
        {
            Type type = Assembly.Load(args[0]).GetType(args[1], true);
            MethodInfo method = type.GetMethod(args[2]);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type), null);
            return 0;
        }
        catch (TargetInvocationException ex)
        {
            Console.Error.WriteLine(ex.InnerException);
            return 1;
        }
    }
}
