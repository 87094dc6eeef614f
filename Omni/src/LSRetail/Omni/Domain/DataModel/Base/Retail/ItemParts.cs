/*
 * Defines item master data and its parts: units of measure, variants with up to six dimension
 * values, images and image sizes. Item carries its base UnitOfMeasure and the list of units it is
 * sold in. Both unit classes default QtyPerUnitOfMeasure to 1. VariantRegistration turns its set
 * dimensions into a display text.
 */
using System.Collections.Generic;
using System.Linq;

namespace LSRetail.Omni.Domain.DataModel.Base.Retail
{
    public class UnitOfMeasure
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string ItemId { get; set; }
        /// <summary>
        /// Defaults to 1, so a unit built without this value counts as one base unit.
        /// </summary>
        public decimal QtyPerUnitOfMeasure { get; set; } = 1;

        public UnitOfMeasure() { }
        public UnitOfMeasure(string id) { Id = id; }
    }

    /// <summary>A unit of measure an item is sold in.</summary>
    public class ItemUnitOfMeasure
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string Description { get; set; }
        public decimal QtyPerUnitOfMeasure { get; set; } = 1;
    }

    /// <summary>One variant of an item: its dimension values.</summary>
    public class VariantRegistration
    {
        public string Id { get; set; }
        public string ItemId { get; set; }
        public string FrameworkCode { get; set; }
        public string Dimension1 { get; set; }
        public string Dimension2 { get; set; }
        public string Dimension3 { get; set; }
        public string Dimension4 { get; set; }
        public string Dimension5 { get; set; }
        public string Dimension6 { get; set; }

        /// <summary>
        /// Joins the set dimensions with single spaces and skips null or empty ones; e.g.
        /// Dimension1 "Red", Dimension2 null and Dimension3 "XL" give "Red XL". With no dimensions
        /// the result is an empty string.
        /// </summary>
        public override string ToString()
        {
            var dims = new[] { Dimension1, Dimension2, Dimension3, Dimension4, Dimension5, Dimension6 };
            return string.Join(" ", dims.Where(d => !string.IsNullOrEmpty(d)));
        }
    }

    /// <summary>An image as base64 text.</summary>
    public class ImageView
    {
        public string Id { get; set; }
        public string Image { get; set; }
        public int DisplayOrder { get; set; }
    }

    public class ImageSize
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public ImageSize() { }

        public ImageSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>An item: the master data the sale lines and screens show.</summary>
    public class Item
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Detail { get; set; }
        public UnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add or enumerate units at once.
        /// </summary>
        public List<ItemUnitOfMeasure> ItemUnitOfMeasures { get; set; } = new List<ItemUnitOfMeasure>();

        public Item() { }
        /// <summary>
        /// Sets only the id; the description and units stay unset until filled, as
        /// UnknownRetailItem relies on.
        /// </summary>
        public Item(string id) { Id = id; }
    }
}
