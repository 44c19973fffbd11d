// Stand-in for GPresto's iOS anti-tamper protector: there is nothing for it to do on Android.
namespace GPresto.Protector.Common
{
    public static class GPiOS
    {
        public static void GPiOS_init()
        {
        }
    }
}
