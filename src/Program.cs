

/*
 * Entry point: passes the first command-line argument to ConMain and runs it.
 */
namespace LociScan_C
{
    class Program
    {
        static void Main(string[] args)
        {
            
            ConMain mConMain = new ConMain(args[0]);
            mConMain.Run();
            return;
        }
    }
}
