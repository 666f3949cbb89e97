// Plays the installer's part: creates the checker, calls one check by name, as a script host
// calls a COM object late-bound, and prints what it returns.
// Usage: Example.exe <CheckName> [argument ...]
using System;
using System.Globalization;
using System.Reflection;

namespace InstallChecker.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            object checker = Activator.CreateInstance(Type.GetType("InstallChecker.ACTPreInstallCheck, InstallChecker", true));
            MethodInfo check = checker.GetType().GetMethod(args[0]);
            if (check == null)
            {
                Console.Error.WriteLine("No check named " + args[0]);
                return 2;
            }
            ParameterInfo[] parameters = check.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = Convert.ChangeType(args[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            }
            try
            {
                Console.WriteLine(check.Invoke(checker, values));
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.Message);
                return 1;
            }
            return 0;
        }
    }
}
