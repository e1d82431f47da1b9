// Stand-in for the phone (see Phone.cs): reads commands, one a line, from the keyboard or a piped file.
using System;

namespace RalneLio.Phone
{
    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone().Start();
            Console.Write(phone.Show());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Console.Write(phone.Do(line));
            }
        }
    }
}
