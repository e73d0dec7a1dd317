// The start: launches MyApp8 on the phone stand-in as the phone does, then reads one command a line
// from standard input (tap NAME, wait MS, back, ended NAME, deactivate, activate, show).
using System;
using Phone;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main()
        {
            var host = new Host(() => new MyApp8.App());
            try
            {
                host.Launch();
                string line;
                while (!host.Closed && (line = Console.ReadLine()) != null)
                {
                    host.Run(line);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return 1;
            }
        }
    }
}
