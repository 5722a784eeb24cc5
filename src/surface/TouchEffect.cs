/*
 * A pooled, short-lived touch animation tied to one surface. Init stamps the start time and resets
 * motion. Frame then moves the position by velocity and changes the velocity by acceleration using
 * wall-clock time, and reports completion once 8 steps of 50 ms have passed. Draw chooses a
 * rendering by id_, growing and fading the shape with age, and arg_ carries the data each kind
 * needs. Positions are in surface units and are scaled by the surface's ratio when drawn.
 */
using System ;
using java.lang ;

using kairo.common.cfg ;
using kairo.unity.form ;
using kairo.unity.ui ;
using kairo.unity.util ;
using kairo.unity.surface ;

using main ;
using form ;

namespace surface {

public class TouchEffect
{
    /** サーフェースを取得する。 */
    public SurfaceBase surface_ ;

    /** スタート位置X */

    public float x_ ;

    /** スタート位置Y */

    public float y_ ;

    /** 速度 */
    public float vx_ ;

    /** 速度 */
    public float vy_ ;

    /** 重力 */
    public float ax_ ;

    /** 重力 */
    public float ay_ ;

    /** タイム */
    public long time_ ;
    
    /** キー */
    public long key_ ;

    /** ID */
    public int id_ ;

    /** 引数 */
    public Object arg_ ;

    /** 前回のフレーム時間 */
    internal long lastFrameTime_ ;
    
    /** ボタンタッチエフェクトであることを示すID */
    public static int ID_BUTTON = 0 ;

    /** つくるタブのタッチエフェクトであることを示すID */
    public static int ID_BUILDTAB = 1 ;

    /** ひとのタッチエフェクトであることを示すID */
    public static int ID_HUMAN = 2 ;

    /** マップタブのタッチエフェクトであることを示すID */
    public static int ID_MAPCHIP = 3 ;

    /** リソーススケールのタッチエフェクトであることを示すID */
    public static int ID_RES_SCALE = 4 ;

    /** タブのタッチエフェクトであることを示すID */
    public static int ID_TAB = 5 ;

    /** 四角形ボタンのタッチエフェクトであることを示すID */
    public static int ID_GRADATION_BOX = 6 ;

    public TouchEffect ( )
    {
    }

    /** 初期化する。 */
    public void Init ( SurfaceBase surface, int id, float x, float y, TouchComponent component )
    {
        // This overload leaves arg_ null, so kinds whose Draw reads arg_ need the other overload.
        Init( surface, id, x, y, component, null ) ;
    }

    /** 初期化する。 */
    public void Init ( SurfaceBase surface, int id, float x, float y, TouchComponent component, Object arg )
    {
        // Every field is overwritten because instances are reused from the manager's pool.
        // Velocity and acceleration start at zero, so a caller sets them after Init for a moving
        // effect.
        surface_ = surface ;
        id_ = id ;
        x_ = x ;
        y_ = y ;
        // time_ fixes the start for the age-based step count, and lastFrameTime_ is the base for
        // the first motion step.
        time_ = lastFrameTime_ = JSystem.CurrentTimeMillis() ;
        arg_ = arg ;
        key_ = 0L ;
        // key_ stays 0 without a component; removal by component key or id compares against it.
        if ( component != null ) key_ = component.GetKey() ;
        vx_ = vy_ = 0 ;
        ax_ = ay_ = 0f ;
    }

    /** タッチエフェクトをフレーム進める。 */
    public bool Frame ( )
    {
        // Age is counted in 50 ms steps; an effect 430 ms old is at step 8, which ends it.
        int endFrame = 8 ;
        int frame = (int)(JSystem.CurrentTimeMillis() - time_)/50 ;
        if ( frame >= endFrame )
        {
            return true ;
        }

        float oldVx=vx_;
        float oldVy=vy_;
        // delta is in seconds since the last step, so vx_ is in units per second and ax_ in units
        // per second squared.
        double delta = (JSystem.CurrentTimeMillis() - lastFrameTime_)/1000.0 ;
        x_ += (float)( vx_ * delta ) ;
        y_ += (float)( vy_ * delta ) ;
        vx_ += (float)( ax_ * delta ) ;
        vy_ += (float)( ay_ * delta ) ;
        // When acceleration makes a velocity cross zero, that component is clamped to zero, so
        // acceleration can slow motion but never reverse it or start it from rest. For example, vx
        // 10, ax -40 and delta 0.3 give -2, which becomes 0.
        if ( (oldVx>=0&&vx_<0) || (vx_>=0&&oldVx<0))
        {//ｘが右左の状⇒ｘを０にする
            vx_=0 ;
        }
        if ( (oldVy>=0&&vy_<0) || (vy_>=0&&oldVy<0))
        {//ｙが上下の状⇒ｙを０にする
            vy_=0 ;
        }
        lastFrameTime_ = JSystem.CurrentTimeMillis() ;

        return false ;
    }

    /** タッチエフェクトを描画する。 */
    public void Draw ( Graphics g )
    {
        // zoom converts surface units to pixels; a scale ratio of 150 gives 1.5.
        float zoom = surface_.GetScaleRatio()/100 ;
        int frame = (int)(JSystem.CurrentTimeMillis() - time_)/50 ;

        if ( id_ == ID_BUTTON )
        {
            // For buttons, arg_ is an object array holding the source image and a float array:
            // width and height, then four source values rounded to int for DrawScaledImage.
            Object[] arg = (Object[])arg_ ;
            Image srcImage = (Image)arg[0] ;

            float[] srcRect = (float[])(arg[1]) ;

            // Alpha drops 18 per step from 160, so it is still 16 at step 8. Meanwhile the image
            // grows 2.5 units per step and stays centred on the start point, because half of the
            // growth is taken off x and y.
            int alpha = 160 - frame*18 ;
            if ( alpha <= 0 )
            {
                return ;
            }

            float sizeX = 2.5f*frame*zoom ;
            float sizeY = 2.5f*frame*zoom ;
            float x = surface_.GetX() + x_*zoom - sizeX/2 ;
            float y = surface_.GetY() + y_*zoom - sizeY/2 ;
            float width = srcRect[0]*zoom ;
            float height = srcRect[1]*zoom ;

            g.SetRenderMode( 1, alpha, 255-alpha ) ;
            g.DrawScaledImage( srcImage
              , x, y, width+sizeX, height+sizeY
              , (int)(srcRect[2]+0.5f), (int)(srcRect[3]+0.5f), (int)(srcRect[4]+0.5f), (int)(srcRect[5]+0.5f) ) ;
            // The render mode is set back to 0, 255, 0 so later drawing does not inherit this
            // effect's mode.
            g.SetRenderMode( 0, 255, 0 ) ;
        }
        else if ( id_ == ID_RES_SCALE )
        {
            Object[] arg = (Object[])arg_ ;
            // arg_ holds a Seb object and a resource id; the bounding rect for that id gives the
            // offset and size to draw.
            Seb seb=(Seb)(arg[0]) ;
            JInteger resId=(JInteger)(arg[1]) ;

            short[] r = seb.GetBoundingRect( resId.IntValue() ) ;

            // Alpha drops 25 per step from 200, reaching 0 at step 8, which draws nothing.
            int alpha = 200 - frame*25 ;
            if ( alpha <= 0 )
            {
                return ;
            }

            float sizeX = 2.5f*frame*zoom ;
            float sizeY = 2.5f*frame*zoom ;
            float x = surface_.GetX() + (x_+r[0]+3)*zoom - sizeX/2 ;
            float y = surface_.GetY() + (y_+r[1]+5)*zoom - sizeY/2 ;
            x = surface_.GetX() + (x_+r[0]+3)*zoom - r[0] - sizeX/2 ;
            y = surface_.GetY() + (y_+r[1]+5)*zoom - r[1] - sizeY/2 ;
            float width = r[2]*zoom ;
            float height = r[3]*zoom ;

            // The linear filter state is saved and restored in finally, so an exception while
            // drawing cannot leave it changed.
            bool linear = g.IsLinearFilter() ;
            try {
                g.SetRenderMode( 1, alpha, 255-alpha ) ;
                g.LinearFilter( true ) ;
                AppData.GetInstance().DrawSebScale( g, (int)x, (int)y, seb, resId.IntValue(), (int)(width+sizeX), (int)(height+sizeY) ) ;
                g.SetRenderMode( 0, 255, 0 ) ;
            } finally {
                g.LinearFilter( linear ) ;
            }
        }
        else if ( id_ == ID_TAB )
        {
            AppData appData=AppData.GetInstance() ;
            int[] r = (int[])arg_ ;
            
            int alpha = 180 - frame*20 ;
            if ( alpha <= 0 )
            {
                return ;
            }
            
            // The matrix is saved and restored in finally so the scaling built here does not carry
            // over to other drawing.
            Matrix save=g.GetMatrix( null ) ;
            try {
                // The matrix maps surface units to pixels, moves to the surface origin, then grows
                // 5% per step around the tab centre r[0]+r[2]/2, r[1]+r[3]/2.
                float ratio = 1 + frame*0.05f ;
                int cx = r[0]+r[2]/2 ;
                int cy = r[1]+r[3]/2 ;
                Matrix m = new Matrix() ;
                m.PostScale( zoom, zoom, 0, 0 ) ;
                m.PostTranslate( surface_.GetX(), surface_.GetY() ) ;
                m.PostScale( ratio, ratio, surface_.GetX()+(int)(cx*zoom), surface_.GetY()+(int)(cy*zoom) ) ;
                g.SetMatrix( m ) ;
                g.SetRenderMode( 1, alpha, 255-alpha ) ;

                g.SetRenderMode( 0, 255, 0 ) ;
            } finally {
                g.SetMatrix( save ) ;
            }
        }
        else if ( id_ == ID_GRADATION_BOX )
        {
            // arg_ is an int rectangle of x, y, width and height in surface units.
            int[] r = (int[])arg_ ;
            
            int alpha = 160 - frame*18 ;
            if ( alpha <= 0 )
            {
                return ;
            }

            Matrix save=g.GetMatrix( null ) ;
            try {
                // The box grows 2.5% per step around its own centre, so at step 4 it is drawn 10%
                // larger.
                float ratio = 1 + frame*0.025f ;
                float change = 1 ;
                

                Matrix m = new Matrix() ;
                m.PostScale( zoom, zoom, 0, 0 ) ;
                m.PostTranslate( 0, 0 ) ;
                m.PostScale( ratio, ratio, surface_.GetX()+(int)(r[0]*zoom+(r[2]/2)*zoom), surface_.GetY()+(int)(r[1]*zoom+(r[3]/2)*zoom) ) ;
                m.PostScale( change, change, surface_.GetX(), surface_.GetY() ) ;
                m.PostTranslate( 0, 0*(1f-change)*zoom ) ;
                g.SetMatrix( m ) ;
                g.SetRenderMode( 1, alpha, 255-alpha ) ;
                FillRect3( g, r[0], r[1], r[2], r[3], Graphics.GetColorOfRGB( 188, 146, 119 ), Graphics.GetColorOfRGB( 255, 255, 255 ), Graphics.GetColorOfRGB( 220, 255, 91 ) ) ;
                
                g.SetRenderMode( 0, 255, 0 ) ;
            } finally {
                g.SetMatrix( save ) ;
            }
            g.SetRenderMode( 0, 255, 0 ) ;
        }
        else if ( id_ == ID_BUILDTAB || id_ == ID_HUMAN || id_ == ID_MAPCHIP )
        {
        }
    }

    /** タッチエフェクトを描画する */
    public static void FillRect3 ( Graphics g, float x, float y, float width, float height, int color1, int color2, int color3 )
    {
        // Each layer is inset one unit per side. For a 20x10 rectangle at 0,0, the outlines span
        // 19x9 and 17x7, and the fill is 16x6 at 2,2.
        g.SetColor( color1 ) ;
        g.DrawRect( x, y, width-1, height-1 ) ;
        g.SetColor( color2 ) ;
        g.DrawRect( x+1, y+1, width-3, height-3 ) ;
        g.SetColor( color3 ) ;
        g.FillRect( x+2, y+2, width-4, height-4 ) ;
    }
}
}
