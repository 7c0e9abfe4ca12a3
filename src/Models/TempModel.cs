/*
 * Carries one person's details for a date, an optional vehicle, and a list of meals, each naming a
 * meal, a food and its program items.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public class TempModel
    {
        public DateTime DateEn { get; set; }
        public int Person { get; set; }
        public string Date { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string NationalCode { get; set; }
        public string PersonnelCode { get; set; }
        /// <summary>
        /// Null when no vehicle is given; a plain int would force 0 instead.
        /// </summary>
        public int? Vehicle { get; set; }
        public List<MealsModel> Meals { get; set; }

        public class MealsModel
        {
            public int Id { get; set; }
            public int Meal { get; set; }
            public int Food { get; set; }
            public List<Item> Programs { get; set; }
        }
    }
}
