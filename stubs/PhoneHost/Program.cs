// Stand-in for the phone: reads commands from standard input, one a line, and prints the
// screen after the start and after every command. See Phone.cs.
namespace PhoneHost;

public static class Program
{
    public static int Main()
    {
        try
        {
            var phone = new Phone();
            Console.Write(phone.Screen());
            for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            {
                if (line.Trim() == "")
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    phone.Run(line.Trim());
                }
                catch (CommandException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                Console.Write(phone.Screen());
            }
            return 0;
        }
        catch (Exception ex)
        {
            // As the app would close on a phone.
            Console.WriteLine(ex);
            return 1;
        }
    }
}
