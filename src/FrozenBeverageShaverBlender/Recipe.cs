namespace FrozenBeverageShaverBlender
{
    /// <summary>
    /// This class contains an entire recipe including all premix ingredients,
    /// all drink ingredients and flavor name
    /// </summary>
    public class Recipe
    {
        public Recipe()
        {
            this.Flavor = "";
            Other = new Mixture();
            Small = new Mixture();
            Medium = new Mixture();
            Large = new Mixture();
        }
        public string Flavor { get; set; }
        public Mixture Other { get; set; }
        public Mixture Small { get; set; }
        public Mixture Medium { get; set; }
        public Mixture Large { get; set; }
    }

    /// <summary>
    /// This class contains all the ingredient components of a recipe
    /// for a given premix and drinks small, medium, large
    /// </summary>
    public class Mixture
    {
        public decimal PremixWaterVol { get; set; }
        public decimal PremixBaseVol { get; set; }
        public decimal PremixCaneVol { get; set; }
        public decimal PremixBlendTime { get; set; }
        public decimal PremixDelayTime { get; set; }
        public decimal MixWaterVol { get; set; }
        public decimal MixIceVol { get; set; }
        public decimal MixBaseVol { get; set; }
        public decimal MixCaneVol { get; set; }
        public decimal MixBlendTime { get; set; }
        public decimal ExtraBlend2Time { get; set; }
    }
}
