/*
 * SQLite-mapped item records come in two shapes: TCItem, and TCItemF, which has every TCItem
 * property plus a StepCalc string. Standarize converts a TCItemF into a TCItem by copying each
 * shared property, so the result can be handled as a plain TCItem. Both types key on the id_item
 * string. Adding a property to TCItem means also adding it to TCItemF and to the copy list, or it
 * stays at its default value after conversion.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class TCItem
    {
        [PrimaryKey]
        public string id_item { get; set; }
        /// <summary>
        /// An int here, while Cat stores its id_cat as a string.
        /// </summary>
        public int id_cat { get; set; }
        public string DisplayName { get; set; }
        public string DisplayPrice { get; set; }
        public string subtitle { get; set; }
        public string img { get; set; }
        public string id_negocio { get; set; }
        public int isliked { get; set; }
        public string featuredType { get; set; }
        public string strType { get; set; }
        public double price { get; set; }
        public double rate { get; set; }
        public double MinStep { get; set; }
        public double MaxStep { get; set; }
        public int stepValue { get; set; }
        public double payment { get; set; }
        public string description { get; set; }
        public string tel { get; set; }
        public double enganche { get; set; }
        public DateTime SyncDate { get; set; }
        public string HexColor { get; set; }
        public string id_StepCalc { get; set; }

        public override string ToString()
        {
            return "TCItem";
        }
    }

    public class TCItemF
    {
        [PrimaryKey]
        public string id_item { get; set; }
        public int id_cat { get; set; }
        public string DisplayName { get; set; }
        public string DisplayPrice { get; set; }
        public string subtitle { get; set; }
        public string img { get; set; }
        public string id_negocio { get; set; }
        public int isliked { get; set; }
        public string featuredType { get; set; }
        public string strType { get; set; }
        public double price { get; set; }
        public double rate { get; set; }
        public double MinStep { get; set; }
        public double MaxStep { get; set; }
        public int stepValue { get; set; }
        public double payment { get; set; }
        public string description { get; set; }
        public string tel { get; set; }
        public double enganche { get; set; }
        public DateTime SyncDate { get; set; }
        public string HexColor { get; set; }
        /// <summary>
        /// The one property absent from TCItem, so the conversion drops it.
        /// </summary>
        public string StepCalc { get; set; }
        public string id_StepCalc { get; set; }
        public override string ToString()
        {
            return "TCItemF";
        }
    }

    public static class Standarize
    {
        /// <summary>
        /// Builds a new TCItem field by field from obj; a null obj throws NullReferenceException on
        /// the first read. All 22 TCItem properties are copied, including id_StepCalc, while
        /// StepCalc is lost. Values pass one to one with no conversion, so for example price 1500.0
        /// and stepValue 12 arrive unchanged. The source object is not modified.
        /// </summary>
        public static TCItem StandarizeTypeTCitem(TCItemF obj)
        {

            return new TCItem
            {
                id_item = obj.id_item,
                id_cat = obj.id_cat,
                DisplayName = obj.DisplayName,
                subtitle = obj.subtitle,
                img = obj.img,
                id_negocio = obj.id_negocio,
                isliked = obj.isliked,
                featuredType = obj.featuredType,
                strType = obj.strType,
                price = obj.price,
                rate = obj.rate,
                MinStep = obj.MinStep,
                MaxStep = obj.MaxStep,
                stepValue = obj.stepValue,
                payment = obj.payment,
                description = obj.description,
                tel = obj.tel,
                enganche = obj.enganche,
                SyncDate = obj.SyncDate,
                DisplayPrice = obj.DisplayPrice,
                HexColor = obj.HexColor,
                id_StepCalc = obj.id_StepCalc,
            };
        }
    }
}
