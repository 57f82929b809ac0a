/*
 * Adorner with a green border that lets the user draw a polygon through a PolygonManager and then
 * read back its vertices.
 */
using Telbezo.Data.Documents;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    internal class PolygonAdorner : SvgShapeAdorner<PolygonManager>
    {
        public PolygonAdorner(UIElement adornedElement)
            : base(adornedElement, (c,a) => new PolygonManager(c,a), Brushes.Green)
        { }

        /// <summary>
        /// Precondition: at least one click must have happened, since Polygon stays null until
        /// then.
        /// </summary>
        public Point[] GetPolygonPoints()
            => _shapeManger.Polygon.Points.ToArray();

    }
}
