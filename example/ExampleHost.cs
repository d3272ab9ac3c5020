// Example host. An ASCOM client reaches a driver through COM, which is not here, so this program
// does COM's part: it loads ASCOM.DalroTix.exe and creates the served class whose ProgId is given on
// its command line. Then, for each line on standard input, it calls the named member with the
// line's arguments (a property read or set, or a method called) and prints the result, or the
// exception's type and message:
//     Connected true | Move 1200 | Position | Action GetTempCoeffValue A | SetupDialog
// A method's last argument takes the rest of the line, so "Action SetDeviceNickname Main scope" works.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ExampleHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: ExampleHost.exe <ProgId>, then one member and its arguments a line.");
                return 2;
            }

            var server = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ASCOM.DalroTix.exe"));
            var served = server.GetTypes().FirstOrDefault(type => type.GetCustomAttribute<ProgIdAttribute>()?.Value == args[0]);
            if (served == null)
            {
                Console.Error.WriteLine("No served class has the ProgId " + args[0]);
                return 1;
            }

            var driver = Activator.CreateInstance(served);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine(line.Trim() + " => " + Call(driver, line.Trim()));
                }
            }
            return 0;
        }

        private static string Call(object driver, string line)
        {
            var name = line.Split(' ')[0];
            var rest = line.Substring(name.Length).Trim();
            try
            {
                var property = driver.GetType().GetProperty(name);
                if (property != null)
                {
                    if (rest.Length == 0)
                    {
                        return Show(property.GetValue(driver));
                    }
                    property.SetValue(driver, Convert.ChangeType(rest, property.PropertyType, CultureInfo.InvariantCulture));
                    return "done";
                }

                var method = driver.GetType().GetMethods().FirstOrDefault(candidate => candidate.Name == name);
                if (method == null)
                {
                    return "no member named " + name;
                }

                var parameters = method.GetParameters();
                var words = rest.Length == 0 ? new string[0] : rest.Split(new[] { ' ' }, Math.Max(1, parameters.Length));
                var values = parameters.Select((parameter, i) =>
                    i < words.Length ? Convert.ChangeType(words[i], parameter.ParameterType, CultureInfo.InvariantCulture)
                    : parameter.HasDefaultValue ? parameter.DefaultValue
                    : string.Empty).ToArray();
                var result = method.Invoke(driver, values);
                return method.ReturnType == typeof(void) ? "done" : Show(result);
            }
            catch (TargetInvocationException ex)
            {
                return ex.InnerException.GetType().Name + ": " + ex.InnerException.Message;
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        private static string Show(object value)
        {
            return value is ArrayList list
                ? string.Join(", ", list.Cast<object>())
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
