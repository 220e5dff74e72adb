// A stand-in for the host's own services, handed in by the example and the tests. It checks no
// licence: it starts where the host's licence check has passed.
using System;

namespace Resto.Front.Api
{
    /// <summary>
    /// Writes each call to standard output as one line: LEVEL message.
    /// </summary>
    public sealed class HostLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO " + message);
        public void Warn(string message) => Console.WriteLine("WARN " + message);
        public void Error(string message) => Console.WriteLine("ERROR " + message);
        public void Error(string message, Exception exception) => Error(message + " " + exception.Message);
    }

    public sealed class HostOperations : IOperations
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public HostOperations(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;
        public Restaurant GetHostRestaurant() => restaurant;
    }
}
