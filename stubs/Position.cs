// Stand-in for Position from the maker's instruments library, which can't be had here: an X and
// Y pair such as the plate carrier's adjustment position.
namespace BRANELORDevelopment.Instruments
{
    public class Position
    {
        public Position(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }
        public int Y { get; set; }
    }
}
