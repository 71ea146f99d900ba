// The library's one short example: sends a command to a reader over TCP and prints the reply.
//   mono Example.exe HOST:PORT HEX
namespace Example
{
    using RFIDReaderAPI;
    using RFIDReaderAPI.MyConnect;
    using System;

    public static class Program
    {
        public static void Main(string[] args)
        {
            Base_Option.ChangeLanguage(1);
            TcpConnect connect = new TcpConnect(args[0]);
            Console.WriteLine(Base_Option.SendCustomCommand(args[0], args[1]));
            connect.Close();
        }
    }
}
