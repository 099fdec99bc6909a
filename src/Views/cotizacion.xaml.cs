/*
 * Shows a slider-driven quote for one item and formats the monthly amount as Guatemalan currency.
 * The constructor binds the item, sets the slider range from its step limits and picks a label by
 * its calculation kind. Each slider change rounds the value to a whole step count and computes the
 * amount either as a 7% yearly loan payment or as payment times steps.
 */
using System;
using System.Globalization;
using VeldeZo.GenericClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class cotizacion : ContentPage
    {
        TCItem _tcitem = new TCItem();
        int StepValue = 1;
        CultureInfo gt = new CultureInfo("es-GT");
        public cotizacion(TCItem tcitem)
        {
            InitializeComponent();
            _tcitem = tcitem;
            BindingContext = _tcitem;
            barra.Maximum = _tcitem.MaxStep;
            barra.Minimum = tcitem.MinStep;
            barra.ValueChanged += HandleValueChanged;
            switch (_tcitem.id_StepCalc)
            {
                case "fv":
                    description.Text = "Cantidad de Años de Financiamiento";
                    break;
                case "pu":
                    description.Text = "Metros Cuadrados";
                    break;
            }
        }
        void HandleValueChanged(object sender, ValueChangedEventArgs e)
        {
            double montomensual = 0;
            // The raw slider value becomes a whole step count, e.g. 23 with stepValue 5 gives 4.6,
            // rounded to 5.
            double paso = Math.Round((e.NewValue / _tcitem.stepValue));
            switch (_tcitem.id_StepCalc)
            {
                case "fv":
                    anios.Text = paso.ToString();
                    double cuotas = paso * 12;
                    double interes_mensual = 0.07 / 12; //(7%dividido12mesesenelaño) equivale 0.583333/100= 0.00583333333
                    // Standard annuity factor r(1+r)^n / ((1+r)^n − 1) over the financed amount,
                    // price minus enganche.
                    double numerador = Math.Pow(1 + interes_mensual, cuotas) * (interes_mensual);
                    double denominador = Math.Pow(1 + interes_mensual, cuotas) - 1;
                    double factor = numerador / denominador;
                    montomensual = (_tcitem.price - _tcitem.enganche) * factor;
                    break;
                case "pu":
                    montomensual = _tcitem.payment * paso;
                    break;
            }
            mensualidad.Text = Math.Round(montomensual, 2).ToString("c", gt);
            // Snaps the slider to the step multiple, e.g. 25; any event this raises yields the
            // same step.
            barra.Value = paso * _tcitem.stepValue;
        }
    }
}
