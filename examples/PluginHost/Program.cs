// Stand-in for iiko Front, the program that loads the plugin: it sets the host API's log (the console) and
// operations (this machine as the terminal; the restaurant's name and department code from the arguments),
// creates the plugin as iiko Front does, and disposes it when Enter is pressed or the input ends.
using System;
using System.Linq;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

namespace Examples.PluginHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new HostOperations(args.Length > 0 ? args[0] : "Demo restaurant", args.Length > 1 ? args[1] : "001");

            var pluginType = typeof(Plugin.EntryPoint).Assembly.GetTypes().Single(t => typeof(IFrontPlugin).IsAssignableFrom(t));
            using (var plugin = (IFrontPlugin)Activator.CreateInstance(pluginType))
            {
                Console.WriteLine("The plugin is running; press Enter to stop it.");
                Console.ReadLine();
            }
        }
    }

    public sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine($"INFO  {message}");

        public void Warn(string message) => Console.WriteLine($"WARN  {message}");

        public void Error(string message) => Console.WriteLine($"ERROR {message}");

        public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message}{Environment.NewLine}{exception}");
    }

    public sealed class HostOperations : IOperationService, ITerminal, IRestaurant
    {
        private readonly string _restaurantName;

        public HostOperations(string restaurantName, string departmentCode)
        {
            _restaurantName = restaurantName;
            DepartmentCode = departmentCode;
        }

        public Guid Id { get; } = Guid.NewGuid();

        string ITerminal.Name => Environment.MachineName;

        string IRestaurant.Name => _restaurantName;

        public string DepartmentCode { get; }

        public ITerminal GetHostTerminal() => this;

        public IRestaurant GetHostRestaurant() => this;
    }
}
