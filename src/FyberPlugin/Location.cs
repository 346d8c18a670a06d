/*
 * Plain data holder for a geographic position as longitude and latitude.
 */
namespace FyberPlugin
{
    public class Location
    {
        public Location()
	{
	}

        public double Long { get; set; }

        public double Lat { get; set; }
    }
}
