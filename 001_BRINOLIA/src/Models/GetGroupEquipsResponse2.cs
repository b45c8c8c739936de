namespace BRINOLIA.Models
{
    /// <summary>
    /// One match: the two teams, their players and games. Winner is 0 while unplayed, else 1 or 2.
    /// </summary>
    public class GetGroupEquipsResponse2
    {
        public string Match { get; set; }
        public int EquipNumber1 { get; set; }
        public int EquipNumber2 { get; set; }
        public string Estatus { get; set; }
        public string Games1 { get; set; }
        public string Games2 { get; set; }
        public string Player1 { get; set; }
        public string Player2 { get; set; }
        public int Winner { get; set; }
        public string BackgroundColor1 { get; set; }
        public string BackgroundColor2 { get; set; }
    }
}
