/*
 * Reads a polygon file, draws its outlines on the control's grid, pre-fills eight coordinate boxes
 * and eight size boxes, and later hands their contents to listeners as one string. The constructor
 * calls Load_Shape, which makes two passes over the lines. The first pass finds the bounding box
 * of the DOMAIN polygons and of all other (refinement) polygons. The second scales each vertex
 * into a fixed 673 by 536 area and draws closed outlines through Draw_Line, after which the
 * refinement box's position against the domain picks which pattern fills the boxes. gen_mesh_Click
 * joins the sixteen boxes and raises send_string with the result wrapped in MyControlEventArgs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Globalization;


namespace _2D_render
{
    /// <summary>
    /// Carries the joined text of the control's sixteen boxes to send_string handlers; the setter
    /// lets a handler replace it.
    /// </summary>
    public class MyControlEventArgs : EventArgs
    {
        private string coord;

        public MyControlEventArgs(string allco)
        {
            coord = allco;
        }

        public string val_all_cor
        {
            get { return coord; }
            set { coord = value; }
        }
    }

    public partial class UserControl1 : UserControl
    {
        public delegate void MyControlEventHandler(object sender, MyControlEventArgs args);
        /// <summary>
        /// Raised only by gen_mesh_Click, and only when at least one handler is attached.
        /// </summary>
        public event MyControlEventHandler send_string;

        public UserControl1(string mesh_fi)
        {
            InitializeComponent();

            // An empty path shows an error and skips loading, so nothing is drawn and every box
            // stays empty.
            if (mesh_fi.Length == 0)
                MessageBox.Show("Empty File", "Error");
            else
                Load_Shape(mesh_fi);
        }

        /// <summary>
        /// Expects each line to hold a keyword, a point count np, then np x y pairs, all split on
        /// single spaces and read with invariant culture, e.g. "DOMAIN 4 0 0 100 0 100 50 0 50".
        /// Any keyword other than DOMAIN marks a refinement polygon.
        /// </summary>
        private void Load_Shape(string pol_fi)
        {
            
            double scale;

            string[] lines = System.IO.File.ReadAllLines(pol_fi);
            int np;
            // Top-left corner of the drawing area inside MainGrid; one of the two is shifted below
            // to centre the shape.
            int plotleft = 150;
            int plottop = 33;
            double x1,  xmax = -1.0E10;
            double y1,  ymax = -1.0E10;
            // The refinement box starts at these sentinels and keeps them when the file has no
            // refinement lines; the boxes then stay empty.
            double xrefmax = -1.0E10;
            double yrefmax = -1.0E10;
            double xmin = 1.0E10;
            double ymin = 1.0E10, xrefmin=1.0E10,yrefmin=1.0E10;

            double y2next, x2next;


            for (int ik = 0; ik < lines.Length; ik++)
            {
                // A line with fewer than 2*np+2 space-separated tokens makes the indexing throw,
                // and a non-number makes the conversion throw.
                np = Convert.ToInt32(lines[ik].Split(' ')[1]);
                for (int ip = 0; ip < np; ip++)
                {
                    x1 = Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 2], CultureInfo.InvariantCulture);
                    y1 = Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 3], CultureInfo.InvariantCulture);

                    if (lines[ik].Split(' ')[0] == "DOMAIN")
                    {
                        
                        if (x1 > xmax)
                            xmax = x1;
                        if (y1 > ymax)
                            ymax = y1;
                        if (x1 < xmin)
                            xmin = x1;
                        if (y1 < ymin)
                            ymin = y1;

                    }
                    else
                    {

                        if (x1 > xrefmax)
                            xrefmax = x1;
                        if (y1 > yrefmax)
                            yrefmax = y1;
                        if (x1 < xrefmin)
                            xrefmin = x1;
                        if (y1 < yrefmin)
                            yrefmin = y1;
                    }
                }
            }

            // One factor serves both axes so the shape keeps its proportions, and 0.98 leaves a
            // small margin; only DOMAIN extents count. For a domain 100 wide and 50 tall, 673/100
            // = 6.73 and 536/50 = 10.72, so scale = 6.73 * 0.98 = 6.5954.
            scale = Math.Min(673.0 / (xmax - xmin), 536.0 / (ymax - ymin))*0.98;

            // The axis with spare room is centred. In that example x limits the scale, so plottop
            // grows by floor((536 - 50 * 6.73 * 0.98) / 2) = 103.
            if (673.0 / (xmax - xmin) < 536.0 / (ymax - ymin))
                plottop += Convert.ToInt32(Math.Floor((536.0 - (ymax - ymin) * 673.0 / (xmax - xmin) * 0.98) / 2.0));
            else
                plotleft += Convert.ToInt32(Math.Floor((673.0 - (xmax - xmin) * 536.0 / (ymax - ymin) * 0.98) / 2.0));

            for (int ik = 0; ik < lines.Length; ik++)
            {
                
                np = Convert.ToInt32(lines[ik].Split(' ')[1]);
                for (int ip = 0; ip < np; ip++)
                {
                    x1 = (Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 2], CultureInfo.InvariantCulture) - xmin) * scale + plotleft;
                    // y is measured down from ymax because WPF's y axis points down, so the top of
                    // the domain lands at plottop.
                    y1 = ( ymax- Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 3], CultureInfo.InvariantCulture) )*scale + plottop;

                    // The last vertex pairs with the first, closing each polygon; a one-point
                    // polygon draws a zero-length line.
                    if (ip == (np - 1))
                    {
                        x2next = (Convert.ToDouble(lines[ik].Split(' ')[2], CultureInfo.InvariantCulture) - xmin) * scale + plotleft;
                        y2next = (ymax- Convert.ToDouble(lines[ik].Split(' ')[3], CultureInfo.InvariantCulture)) * scale + plottop;
                    }
                    else
                    {
                        x2next = (Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 4], CultureInfo.InvariantCulture) - xmin) * scale + plotleft;
                        y2next = (ymax - Convert.ToDouble(lines[ik].Split(' ')[2 * ip + 5], CultureInfo.InvariantCulture)) * scale + plottop;
                    }
                        

                    if (lines[ik].Split(' ')[0] == "DOMAIN")
                    {
                        Draw_Line(x1, x2next, y1, y2next, "Blue");
                    }
                    else
                    {
                        Draw_Line(x1, x2next, y1, y2next, "Red");

                    }
                }

            }

            // Automatically filling the inital values in the mesh boundary box
            //checking if the refienment region is completely within the dimain

            if(xrefmin <= xmin)
            {
                // The refinement box reaches the domain's left edge or beyond. The left bound
                // widens to it, the refined band runs to xrefmax, and the rest is split at the
                // midpoint toward xmax. E.g. domain 0..100 with refinement -5..30 gives sizes 1.5
                // 1.5 5.0 5.0 at -5.00, 30.00, 65.00, 100.00.
                xmin = xrefmin;
                six1.Text = "1.5";
                six2.Text = "1.5";
                six3.Text = "5.0";
                six4.Text = "5.0";

                xco1.Text = do_de(xmin);
                xco2.Text = do_de(xrefmax);
                xco3.Text = do_de(( xrefmax + xmax)/2.0);
                xco4.Text = do_de(xmax);
            }
            if (xrefmax >= xmax)
            {
                // Mirror case for the right edge: the coarse part sits on the left, split at the
                // midpoint between xmin and xrefmin.
                xmax = xrefmax;
                six1.Text = "5.0";
                six2.Text = "5.0";
                six3.Text = "1.5";
                six4.Text = "1.5";

                xco1.Text = do_de(xmin);
                xco2.Text = do_de((xrefmin + xmin) / 2.0);
                xco3.Text = do_de(xrefmin);
                xco4.Text = do_de(xmax);
            }
            // This runs after the two checks above and overwrites their boxes when the refinement
            // box spans both edges. The widening of xmin and xmax done there keeps this test true
            // in that case.
            if (xrefmin <= xmin && xrefmax >= xmax)
            {
                xmin = xrefmin;
                xmax = xrefmax;
                six1.Text = "1.5";
                six2.Text = "1.5";
                six3.Text = "1.5";
                six4.Text = "1.5";

                xco1.Text = do_de(xmin);
                xco2.Text = do_de(xrefmin);
                xco3.Text = do_de(xrefmax);
                xco4.Text = do_de(xmax);
            }
            // The refinement box lies strictly inside the domain, giving a refined middle with
            // coarse ends. E.g. domain 0..100 with refinement 20..40 gives 0.00, 20.00, 40.00,
            // 100.00. The last test keeps this branch out when no refinement lines were read.
            if (xrefmin > xmin && xrefmax < xmax && xrefmin <= xrefmax)
            {
                six1.Text = "5.0";
                six2.Text = "1.5";
                six3.Text = "1.5";
                six4.Text = "5.0";

                xco1.Text = do_de(xmin);
                xco2.Text = do_de(xrefmin);
                xco3.Text = do_de(xrefmax);
                xco4.Text = do_de(xmax);
            }

            // The y axis repeats the same four cases in the same order, with 1.0 instead of 1.5 as
            // the refined size.
            if (yrefmin <= ymin)
            {
                ymin = yrefmin;
                siy1.Text = "1.0";
                siy2.Text = "1.0";
                siy3.Text = "5.0";
                siy4.Text = "5.0";

                yco1.Text = do_de(ymin);
                yco2.Text = do_de(yrefmax);
                yco3.Text = do_de((yrefmax + ymax) / 2.0);
                yco4.Text = do_de(ymax);
            }
            if (yrefmax >= ymax)
            {
                ymax = yrefmax;
                siy1.Text = "5.0";
                siy2.Text = "5.0";
                siy3.Text = "1.0";
                siy4.Text = "1.0";

                yco1.Text = do_de(ymin);
                yco2.Text = do_de((yrefmin + ymin) / 2.0);
                yco3.Text = do_de(yrefmin);
                yco4.Text = do_de(ymax);
            }
            if (yrefmin <= ymin && yrefmax >= ymax)
            {
                ymin = yrefmin;
                ymax = yrefmax;
                siy1.Text = "1.0";
                siy2.Text = "1.0";
                siy3.Text = "1.0";
                siy4.Text = "1.0";

                yco1.Text = do_de(ymin);
                yco2.Text = do_de(yrefmin);
                yco3.Text = do_de(yrefmax);
                yco4.Text = do_de(ymax);
            }
            if (yrefmin > ymin && yrefmax < ymax && yrefmin <= yrefmax)
            {
                siy1.Text = "5.0";
                siy2.Text = "1.0";
                siy3.Text = "1.0";
                siy4.Text = "5.0";

                yco1.Text = do_de(ymin);
                yco2.Text = do_de(yrefmin);
                yco3.Text = do_de(yrefmax);
                yco4.Text = do_de(ymax);
            }
            
        }

        /// <summary>
        /// Two decimal places in the current culture, e.g. 3.14159 gives "3.14".
        /// </summary>
        public string do_de(double x)
        {
            return (String.Format("{0:F2}", x));
        }

        /// <summary>
        /// Any colour other than "Blue" gives red; the coordinates are grid pixels, so the line
        /// sits at an absolute position in MainGrid.
        /// </summary>
        private void Draw_Line(double x1, double x2, double y1, double y2, string col)
        {
            Line l1 = new Line();
            l1.StrokeThickness = 2.0;
            if (col == "Blue")
                l1.Stroke = System.Windows.Media.Brushes.Blue;
            else
                l1.Stroke = System.Windows.Media.Brushes.Red;
            l1.X1 = x1;
            l1.X2 = x2;
            l1.Y1 = y1;
            l1.Y2 = y2;
            MainGrid.Children.Add(l1);
        }



        private void gen_mesh_Click(object sender, RoutedEventArgs e)
        {
            // Only the eight coordinate boxes are checked; empty size boxes still go into the
            // string.
            bool all_filled = true;

            if (yco4.Text == "")
                all_filled = false;
            if (yco3.Text == "")
                all_filled = false;
            if (yco2.Text == "")
                all_filled = false;
            if (yco1.Text == "")
                all_filled = false;
            if (xco1.Text == "")
                all_filled = false;
            if (xco2.Text == "")
                all_filled = false;
            if (xco3.Text == "")
                all_filled = false;
            if (xco4.Text == "")
                all_filled = false;

            string all_cor;

            // Sixteen fields separated by single spaces, in the order x coordinates, x sizes, y
            // coordinates, y sizes, with no trailing space.
            all_cor = xco1.Text + " " + xco2.Text + " " + xco3.Text + " " + xco4.Text + " ";
            all_cor += six1.Text + " " + six2.Text + " " + six3.Text + " " + six4.Text + " ";
            all_cor += yco1.Text + " " + yco2.Text + " " + yco3.Text + " " + yco4.Text + " ";
            all_cor += siy1.Text + " " + siy2.Text + " " + siy3.Text + " " + siy4.Text ;

            if (all_filled)
            {
                // When any coordinate box is empty the click does nothing and shows no message.
                send_string?.Invoke(this, new MyControlEventArgs(all_cor));
            }

         }
        
    }
}
