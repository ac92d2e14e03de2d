/*
 * Draws a characteristic curve from CharacteristicData as a LiveCharts line, plus one scatter
 * point per phase labelled with the zone that LineContains puts it in. Update is the entry point:
 * it sets the title, turns on XY zooming, builds the series through LoadChartData, gives them to
 * the chart and makes the control its own DataContext. Title and ZoomingMode raise PropertyChanged
 * for bindings, but Series does not. Event handlers reset the zoom limits, cycle the zoom mode and
 * print PrintZone scaled up to fit the printer page.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace WpfLibrary
{
    /// <summary>
    /// Логика взаимодействия для CharacteristicDataUserControl.xaml
    /// </summary>
    public partial class CharacteristicDataUserControl : UserControl, INotifyPropertyChanged
    {
        #region ZoomingModeBindedProperty
        private ZoomingOptions _zoomingMode;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass the property name explicitly, so the CallerMemberName default
        /// is not relied on.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string prop = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        #endregion

        public CharacteristicDataUserControl()
        {
            InitializeComponent();
        }

        public void Update(CharacteristicData data)
        {
            Title = $"Тормозная характеристика, группа уставок {data.CurrentGroup}";
            ZoomingMode = ZoomingOptions.Xy;
            Series = LoadChartData(data);
            cartesianChart1.Series = Series;

            // Set last, so bindings to this control read the Title and ZoomingMode already
            // assigned above.
            DataContext = this;
        }

        public ZoomingOptions ZoomingMode
        {
            get { return _zoomingMode; }
            set
            {
                _zoomingMode = value;
                OnPropertyChanged("ZoomingMode");
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            private set { title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>
        /// Only Update assigns this, and no change event is raised, so the chart receives the
        /// collection directly rather than through a binding.
        /// </summary>
        public SeriesCollection Series { get; private set; }

        /* Получение данных для графика */
        private static SeriesCollection LoadChartData(CharacteristicData data)
        {
            var series = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Торм. хар-ка",
                    Values = GetValues(data.CoordsLines),
                    Fill = Brushes.Transparent,
                    Stroke = new SolidColorBrush(Colors.Blue),
                    LineSmoothness = 0,
                    PointGeometry = null,
                }
            };

            // With no phase points, only the characteristic line is drawn.
            if (data.CoordsPoints.Length == 0) return series;

            // Once any point exists, indexes 0 and 1 are read with no further length check, so a
            // non-empty array is expected to hold at least two points.
            bool res = LineContains(data.CoordsLines, data.CoordsPoints[0]);
            string resTip = res ? "в зоне сраб." : "в зоне блок.";
            series.Add(new ScatterSeries
            {
                Title = $"Фаза A ({resTip})",
                Values = new ChartValues<ObservablePoint>
                {
                    new ObservablePoint { X = data.CoordsPoints[0].X, Y = data.CoordsPoints[0].Y }
                },
                Fill = new SolidColorBrush(Colors.Gold)
            });

            res = LineContains(data.CoordsLines, data.CoordsPoints[1]);
            resTip = res ? "в зоне сраб." : "в зоне блок.";
            series.Add(new ScatterSeries
            {
                Title = $"Фаза B ({resTip})",
                Values = new ChartValues<ObservablePoint>
                {
                    new ObservablePoint { X = data.CoordsPoints[1].X, Y = data.CoordsPoints[1].Y }
                },
                Fill = new SolidColorBrush(Colors.Green),
                Height = 50
            });

            // A third phase point is optional and is drawn only when present.
            if (data.CoordsPoints.Length < 3) return series;

            res = LineContains(data.CoordsLines, data.CoordsPoints[2]);
            resTip = res ? "в зоне сраб." : "в зоне блок.";
            series.Add(new ScatterSeries
            {
                Title = $"Фаза C ({resTip})",
                Values = new ChartValues<ObservablePoint>
                {
                   new ObservablePoint { X = data.CoordsPoints[2].X, Y = data.CoordsPoints[2].Y }
                },
                Fill = new SolidColorBrush(Colors.Red)
            });

            return series;
        }

        /// <summary>
        /// Closes the line into a polygon and runs an even-odd ray cast along X at the height p.Y,
        /// so at least one line point is needed.
        /// </summary>
        internal static bool LineContains(System.Windows.Point[] linePoints, System.Windows.Point p)
        {
            // The closing corner lies below the last point, at the first point's Y, and the
            // polygon then returns through the origin.
            System.Windows.Point point = new System.Windows.Point(linePoints[linePoints.Length - 1].X, linePoints[0].Y);

            // Array.Resize replaces only this method's local reference, so the caller's
            // CoordsLines keeps its length across the three calls from LoadChartData.
            Array.Resize(ref linePoints, linePoints.Length + 2);
            linePoints[linePoints.Length - 2] = point;
            linePoints[linePoints.Length - 1] = new System.Windows.Point(0, 0);

            int polygonLength = linePoints.Length;
            int i = 0;
            // Because inside starts true, one crossing gives false, so the result is true for
            // points outside the closed polygon.
            bool inside = true;

            int j = polygonLength - 1;
            for (i = 0; i < polygonLength; i++)
            {
                // X and Y are swapped here: xb and xe hold Y values for the range test, and yb and
                // ye hold the X coordinates being compared.
                double xb = linePoints[i].Y;
                double yb = linePoints[i].X;
                double xe = linePoints[j].Y;
                double ye = linePoints[j].X;
                // The half-open range counts a shared vertex once and skips horizontal edges, so
                // xe - xb below is never zero.
                if ((xb <= p.Y && p.Y < xe) || (xe <= p.Y && p.Y < xb))
                {
                    // For example, the line (0,1),(2,1),(4,3) closes through (4,1) and (0,0). For
                    // p=(3,1.5), only the edge from (2,1) to (4,3) crosses at X=2.5, left of p.
                    // That is one flip, so the result is false.
                    if ((p.X) > ((ye - yb) * (p.Y - xb) / (xe - xb) + yb))
                    { inside = !inside; }
                }
                j = i;
            }

            return inside;
        }

        /// <summary>
        /// Copies each point into an ObservablePoint in the same order; an empty array gives an
        /// empty collection.
        /// </summary>
        internal static ChartValues<ObservablePoint> GetValues(System.Windows.Point[] points)
        {
            var values = new ChartValues<ObservablePoint>();

            for (int i = 0; i < points.Length; i++)
            {
                values.Add(new ObservablePoint { X = points[i].X, Y = points[i].Y });
            }

            return values;
        }

        /// <summary>
        /// Undoes zoom and pan: both lower limits return to 0, and NaN upper limits let LiveCharts
        /// size them from the data again.
        /// </summary>
        private void ResetZoomOnClick(object sender, RoutedEventArgs e)
        {
            X.MinValue = 0;
            Y.MinValue = 0;

            X.MaxValue = double.NaN;
            Y.MaxValue = double.NaN;
        }

        private void ToogleZoomingMode(object sender, RoutedEventArgs e)
        {
            // Cycles None, X, Y, Xy and back to None; any other value also goes to None.
            ZoomingMode = ZoomingMode == ZoomingOptions.None
                ? ZoomingOptions.X
                : ZoomingMode == ZoomingOptions.X
                    ? ZoomingOptions.Y
                    : ZoomingMode == ZoomingOptions.Y
                        ? ZoomingOptions.Xy
                        : ZoomingOptions.None;
        }

        private void PrintClick(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();
            PaperSize ps = new PaperSize();

            // The user picks the printer and its printable area first; nothing is printed when the
            // dialog is cancelled.
            if (printDialog.ShowDialog() != true) return;

            // The element is enlarged five times for print, and both changes are undone after
            // PrintVisual so the on-screen layout returns.
            PrintZone.Visibility = Visibility.Hidden;
            PrintZone.LayoutTransform = new ScaleTransform(5, 5);

            var res = 5;
            // A margin of 5 gives a box 20 units smaller in each direction, offset by 5. For
            // example, an 800 by 1000 printable area gives 780 by 980 placed at (5,5).
            Size pageSize = new Size(printDialog.PrintableAreaWidth - res * 4, printDialog.PrintableAreaHeight - res * 4);
            PrintZone.Measure(pageSize);
            PrintZone.Arrange(new Rect(res, res, pageSize.Width, pageSize.Height));


            printDialog.PrintVisual(PrintZone, "Распечатываем элемент Canvas");

            PrintZone.LayoutTransform = null;
            PrintZone.Visibility = Visibility.Visible;
        }
    }
}
