namespace WpfLibrary
{
    /// <summary>
    /// Data for the braking characteristic chart: the setpoint group shown in the title, the
    /// characteristic line and the operating points of phases A, B and C (none, two or three).
    /// </summary>
    public class CharacteristicData
    {
        public int CurrentGroup { get; set; }

        public System.Windows.Point[] CoordsLines { get; set; }

        public System.Windows.Point[] CoordsPoints { get; set; }
    }
}
