using System.Windows;


namespace FrozenBeverageShaverBlender
{
    /// <summary>
    /// This dependency derived class is used to hold the calibration factors for ingredients. 
    /// They are indexed from 0 to 3:
    /// 0 = shaver 
    /// 1 = blender 
    /// 2 = water 
    /// 3 = cane
    /// </summary>
    public class CalibrationFactors : FrameworkElement
    {
        public const decimal SHAVE_MIN = 0.45m;
        public const decimal SHAVE_MAX = 6.0m;
        public const decimal SHAVE_STEP = 0.05m;
        public const decimal SHAVE_DEFAULT = 1.00m;

        public const decimal BLEND_MIN = 0.8m;
        public const decimal BLEND_MAX = 1.2m;
        public const decimal BLEND_STEP = 0.05m;
        public const decimal BLEND_DEFAULT = 1.00m;

        public const decimal WATER_MIN = 0.2m;
        public const decimal WATER_MAX = 2.0m;
        public const decimal WATER_STEP = 0.05m;
        public const decimal WATER_DEFAULT = 1.00m;

        public const decimal CANE_MIN = 0.8m;
        public const decimal CANE_MAX = 6.0m;
        public const decimal CANE_STEP = 0.05m;
        public const decimal CANE_DEFAULT = 1.00m;

        /// <summary>
        /// The dependency property for the shaver calibration
        /// </summary>
        public static readonly DependencyProperty ShaveFactorProperty = DependencyProperty.Register(
            "ShaveFactor",
            typeof(decimal),
            typeof(CalibrationFactors),
            new UIPropertyMetadata(CalibrationFactors.SHAVE_DEFAULT));

        /// <summary>
        /// The dependency property for the blender calibration
        /// </summary>
        public static readonly DependencyProperty BlendFactorProperty = DependencyProperty.Register(
            "BlendFactor",
            typeof(decimal),
            typeof(CalibrationFactors),
            new UIPropertyMetadata(CalibrationFactors.BLEND_DEFAULT));

        /// <summary>
        /// The dependency property for the water calibration
        /// </summary>
        public static readonly DependencyProperty WaterFactorProperty = DependencyProperty.Register(
            "WaterFactor",
            typeof(decimal),
            typeof(CalibrationFactors),
            new UIPropertyMetadata(CalibrationFactors.WATER_DEFAULT));

        /// <summary>
        /// The dependency property for the cane syrup calibration
        /// </summary>
        public static readonly DependencyProperty CaneFactorProperty = DependencyProperty.Register(
            "CaneFactor",
            typeof(decimal),
            typeof(CalibrationFactors),
            new UIPropertyMetadata(CalibrationFactors.CANE_DEFAULT));


        /// <summary>
        /// Provides access to the shaver calibration value
        /// </summary>
        public decimal ShaveFactor
        {
            get
            {
                return (decimal)this.GetValue(CalibrationFactors.ShaveFactorProperty);
            }
            set
            {
                this.SetValue(CalibrationFactors.ShaveFactorProperty, value);
            }
        }

        /// <summary>
        /// Provides access to the blender calibration value
        /// </summary>
        public decimal BlendFactor
        {
            get
            {
                return (decimal)this.GetValue(CalibrationFactors.BlendFactorProperty);
            }
            set
            {
                this.SetValue(CalibrationFactors.BlendFactorProperty, value);
            }
        }

        /// <summary>
        /// Provides access to the water calibration value
        /// </summary>
        public decimal WaterFactor
        {
            get
            {
                return (decimal)this.GetValue(CalibrationFactors.WaterFactorProperty);
            }
            set
            {
                this.SetValue(CalibrationFactors.WaterFactorProperty, value);
            }
        }

        /// <summary>
        /// Provides access to the cane syrup calibration value
        /// </summary>
        public decimal CaneFactor
        {
            get
            {
                return (decimal)this.GetValue(CalibrationFactors.CaneFactorProperty);
            }
            set
            {
                this.SetValue(CalibrationFactors.CaneFactorProperty, value);
            }
        }
    }
}
