namespace SampleClassLibrary
{
    /// <summary>
    /// A weapon's record. Weapon n belongs to hero n, whose weapon level the save keeps.
    /// </summary>
    public class WeaponData
    {
        public int Id { get; set; }

        /// <summary>
        /// The icon's sprite name, after the weapon key.
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// The weapon's weight in a draw.
        /// </summary>
        public float Probability { get; set; }
    }
}
