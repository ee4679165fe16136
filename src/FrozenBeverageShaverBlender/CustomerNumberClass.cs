using System.Windows;

namespace FrozenBeverageShaverBlender
{
	/// <summary>
	/// This dependency derived class is used to hold the customer number
	/// for display in the Config Tool
	/// </summary>
	public class CustomerNumberClass : FrameworkElement
	{
		public const int MIN = 1;
		public const int MAX = 2;
		public const int STEP = 1;
		public const int DEFAULT = 1;

		/// <summary>
		/// customer number property
		/// </summary>
		public static readonly DependencyProperty idProperty = DependencyProperty.Register(
			"id",
			typeof(int),
			typeof(CustomerNumberClass),
			new UIPropertyMetadata(CustomerNumberClass.DEFAULT));

		/// <summary>
		/// Property to provide access to the customer number
		/// </summary>
		public int id
		{
			get
			{
				return (int)this.GetValue(CustomerNumberClass.idProperty);
			}
			set
			{
				this.SetValue(CustomerNumberClass.idProperty, value);
			}
		}
	}
}
