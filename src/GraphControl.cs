/*
 * Base user control that owns a GraphPane and turns Windows mouse, wheel and touch input into
 * calls on it, attaching Gesture objects when a modifier key or touch gesture applies. preMousePos
 * and preScale are static, so every GraphControl instance shares one last pointer position and one
 * accumulated zoom scale. PreparePrint builds a second pane with its final flag set to true.
 * PrintToImage, Print and PostPrint each work on the pane that PreparePrint returned.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Alteridem.WinTouch;
using MelviRix.Graph.Core;
using MelviRix.Platform;
using MouseButtons = MelviRix.Platform.MouseButtons;

namespace MelviRix.Windows.Controls
{
	public class GraphControl : UserControl
	{
		protected GraphPane pane;
		private static Point preMousePos = Point.Empty;
		private static float preScale = 1.0f;

		public MouseEventHandler MouseDownEventHandler;
		public EventHandler ContextActivated;

		private readonly GestureListener _gesture;

		private IContainer components;

		public GraphControl()
		{
			InitializeComponent();
			this.MouseWheel += new MouseEventHandler( GraphControl_MouseWheel );

			// Touch pan and zoom events from GestureListener go to OnPan and OnZoom, alongside the
			// mouse handlers wired in InitializeComponent.
			_gesture = new GestureListener( this ); 
			_gesture.Pan += OnPan; 
			_gesture.Zoom += OnZoom;

			CanvasContainer container = new CanvasContainer( this );
			this.pane = new GraphPane( 0, 0, 0, 0, 1, FillMode.Fixed, PColor.Black, PColor.LightGray, container, false );
		}

		public Bitmap GetImage()
		{
			// The 'as' cast yields null if the back image is not a Bitmap.
			return this.pane.Container.GetBackImage() as Bitmap;
		}

		public GraphPane PreparePrint( int width, int height )
		{
			CanvasContainer container = new CanvasContainer( this );
			GraphPane pane = new GraphPane( 0, 0, 0, 0, 1, FillMode.Fixed, PColor.Black, PColor.LightGray, container, true );
			pane.PreparePrint( width, height );
			return pane;
		}
		public Bitmap PrintToImage( GraphPane printPane )
		{
			return printPane.PrintToImage();
		}
		public void Print( GraphPane printPane, Graphics gr )
		{
			printPane.Draw( gr );
		}
		public void PostPrint( GraphPane printPane )
		{
			printPane.PostPrint();
		}


		#region mouse event handler

		private void GraphControl_MouseDown( object sender, MouseEventArgs e )
		{
			// Resets the shared drag origin and wheel scale, so the next move or wheel step starts
			// from here.
			preMousePos = e.Location;
			preScale = 1;

			this.pane.MouseDown( (MouseButtons)e.Button, e.Location, null );
			if (MouseDownEventHandler != null) {
			    MouseDownEventHandler(this, e);
			}
		}


		private void GraphControl_MouseMove( object sender, MouseEventArgs e )
		{
			Gesture gs = null;
			// With Ctrl held, the change since the previous move event decides the gesture. X is
			// tested before Y, so a change of (60, 80) becomes a SwipeGesture with Direction Left.
			// A change within 50 on both axes becomes a two-touch PanGesture that carries the
			// change as Translation.
			if ( ModifierKeys.HasFlag( Keys.Control ) )
			{
				int tol = 50;
				Point move = new Point( e.Location.X - preMousePos.X, e.Location.Y - preMousePos.Y );
				if ( move.X > tol )
				{
					gs = new SwipeGesture()
					{
						Location = e.Location,
						Direction = SwipeDirection.Left
					};
				}
				else if ( move.X < -tol )
				{
					gs = new SwipeGesture()
					{
						Location = e.Location,
						Direction = SwipeDirection.Right
					};
				}
				else if ( move.Y > tol )
				{
					gs = new SwipeGesture()
					{
						Location = e.Location,
						Direction = SwipeDirection.Up
					};
				}
				else if ( move.Y < -tol )
				{
					gs = new SwipeGesture()
					{
						Location = e.Location,
						Direction = SwipeDirection.Down
					};
				}
				else
				{
					gs = new PanGesture()
					{
						Location = e.Location,
						Touches = 2,
						Velocity = PointF.Empty,
						Translation = move
					};
				}
			}
			// Updated on every move, so the Ctrl tests compare against the previous event, not
			// against the press point.
			preMousePos = e.Location;
			this.pane.MouseMove( (MouseButtons)e.Button, e.Location, gs );
		}


		private void GraphControl_MouseUp( object sender, MouseEventArgs e )
		{
			preMousePos = Point.Empty;
			this.pane.MouseUp( (MouseButtons)e.Button, e.Location, null );
		}


		private void GraphControl_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			preMousePos = e.Location;
			Gesture gs = null;
			// Ctrl is tested first, so Ctrl plus Shift gives a TapGesture. Shift or Alt alone give
			// the same unit-scale PinchGesture.
			if ( ModifierKeys.HasFlag( Keys.Control ) )
			{
				gs = new TapGesture()
				{
					Location = e.Location,
					TapNum = 2,
				};
			}
			else if ( ModifierKeys.HasFlag( Keys.Shift ) )
			{
				gs = new PinchGesture()
				{
					Location = e.Location,
					Scale = 1,
					Velocity = 1.0f
				};
			}
			else if ( ModifierKeys.HasFlag( Keys.Alt ) )
			{
				gs = new PinchGesture()
				{
					Location = e.Location,
					Scale = 1,
					Velocity = 1.0f
				};
			}
			// A gesture reaches the pane as a MouseDown, while a plain double-click goes to
			// MouseDoubleClick.
			if ( gs != null )
			{
				this.pane.MouseDown( (MouseButtons)e.Button, e.Location, gs );
			}
			else
			{
				this.pane.MouseDoubleClick( (MouseButtons)e.Button, e.Location );
			}
		}

		private void GraphControl_MouseWheel( object sender, MouseEventArgs e )
		{
			// Each wheel event moves the shared scale by 0.1, so three forward notches after a
			// reset give 1.3. Any Delta that is not positive lowers it.
			if ( e.Delta > 0 )
				preScale += 0.1f;
			else
				preScale -= 0.1f;
			// Velocity uses integer division, so a Delta of 240 gives 2 and a Delta of 60 gives 0.
			Gesture gs = new PinchGesture()
			{
				Location = e.Location,
				Scale = preScale,
				Velocity = e.Delta / 120
			};
			this.pane.MouseMove( (MouseButtons)e.Button, e.Location, gs );
		}

		#endregion

		#region gesture handler

		private void OnPan( object sender, PanEventArgs e )
		{
			// Gesture locations arrive in screen coordinates and are converted to client
			// coordinates before they reach the pane.
			Point point = this.PointToClient( e.Location );

			if ( e.Begin )
			{
				Gesture gs = new PanGesture();
				this.pane.MouseDown( MelviRix.Platform.MouseButtons.Left, point, gs );
			}
			else
			{
				Gesture gs = new PanGesture()
				{
					Location = point,
					Touches = 2,
					Velocity = PointF.Empty,
					Translation = e.PanOffset
				};
				this.pane.MouseMove( MelviRix.Platform.MouseButtons.Left, point, gs );
			}
		}

		private void OnZoom( object sender, ZoomEventArgs e )
		{
			Point point = this.PointToClient( e.Location );

			if ( e.Begin )
			{
				// Begin resets the shared scale to 1 and starts the interaction with a plain
				// MouseDown.
				preScale = 1.0f;
				this.pane.MouseDown( MelviRix.Platform.MouseButtons.Left, point, null );
			}
			else
			{
				float zoom = 0f;
				// PercentChange is reduced to a direction: 1.05 gives 1, 0.95 gives -1, and
				// anything from 0.99 to 1.01 gives 0.
				if ( e.PercentChange > 1.01 )
					zoom = 1;
				else if ( e.PercentChange < 0.99 )
					zoom = -1;
				Gesture gs = new PinchGesture()
				{
					Location = point,
					Scale = preScale,
					Velocity = zoom
				};
				this.pane.MouseMove( MelviRix.Platform.MouseButtons.Left, point, gs );
			}

		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GraphControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GraphControl";
			this.Size = new System.Drawing.Size( 658, 470 );
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.GraphControl_MouseDoubleClick );
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.GraphControl_MouseDown );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.GraphControl_MouseMove );
			this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.GraphControl_MouseUp );
			this.ResumeLayout( false );

		}

	}
}
