/*
 * Gives the Portuguese singular or plural name of a predefined data item type for display. The
 * plural form is chosen only when the converter parameter is exactly the string "plural". Any
 * other parameter, including null, gives the singular.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;
using static FenroRio.Core.Data.DataModels.DataItemExtensions;

namespace FenroRio.Converters
{
    public class DataItemPreDefinedTypesToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast turns a non-string parameter into null, so a parameter of another type
            // never throws and simply selects the singular.
            var isPlural = parameter as string == "plural";

            // A null value, or a value that is not a DataItemPreDefinedTypes, makes this cast
            // throw.
            var preDefinedType = (DataItemPreDefinedTypes)value;

            switch (preDefinedType)
            {
                case DataItemPreDefinedTypes.Establishment:
                    return isPlural ? "Estabelecimentos" : "Estabelecimento";
                case DataItemPreDefinedTypes.Departament:
                    return isPlural ? "Departamentos" : "Departamento";
                case DataItemPreDefinedTypes.Produtct:
                    return isPlural ? "Produtos" : "Produto";
                case DataItemPreDefinedTypes.Vehicle:
                    return isPlural ? "Veículos" : "Veículo";
                case DataItemPreDefinedTypes.Service:
                    return isPlural ? "Serviços" : "Serviço";
                case DataItemPreDefinedTypes.Event:
                    return isPlural ? "Eventos" : "Evento";
                case DataItemPreDefinedTypes.Property:
                    return isPlural ? "Propriedades" : "Propriedade";
                case DataItemPreDefinedTypes.PropertyReleasable:
                    return isPlural ? "Propriedades Alugaveis" : "Propriedade Alugavel";
                case DataItemPreDefinedTypes.Food:
                    return isPlural ? "Comidas" : "Comida";
                case DataItemPreDefinedTypes.Subscription:
                    return isPlural ? "Inscrições" : "Inscrição";
                // Any value without its own case gets the generic label, so Convert never returns
                // null or an empty string.
                default:
                    return isPlural ? "Genéricos" : "Genérico";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
