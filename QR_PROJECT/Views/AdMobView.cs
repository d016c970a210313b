/*
 * Xamarin.Forms view exposing an ad unit ID as a bindable property with an empty default and
 * two-way binding.
 */
using Xamarin.Forms;

namespace  QR_PROJECT.Views
{
    public class AdMobView : View
    {
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(propertyName: "AdUnitId",
            returnType: typeof(string),
            declaringType: typeof(AdMobView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Wraps GetValue and SetValue so bindings and direct assignment share one stored value.
        /// </summary>
        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }

        public AdMobView()
        {
        }
    }
}
