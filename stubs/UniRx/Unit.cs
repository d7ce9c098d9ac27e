// Stand-in for UniRx: Unit, the value of a notification that carries no data.
namespace UniRx
{
    public struct Unit
    {
        public static Unit Default
        {
            get { return default(Unit); }
        }
    }
}
