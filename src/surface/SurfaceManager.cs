/*
 * Builds and lays out the three surfaces drawn on the canvas: the game view, the game pad and the
 * banner. Setup must run first. It creates the singleton once, records whether the app is in wide
 * orientation and registers itself with the canvas. It then loads view and pad data from a stored
 * archive and adds the three surfaces to the inherited surface list. AdjustSurfaceLayout reads the
 * panel and canvas sizes, matches them to the recorded orientation, takes off the banner height
 * when ads are enabled, then sizes and places each surface and drops touch effects on any surface
 * whose size changed. Draw paints the surfaces and then advances the touch effects.
 */
using System ;
using java.lang ;
using kairo.common.cfg ;
using kairo.unity.ad ;
using kairo.unity.form ;
using kairo.unity.io ;
using kairo.unity.ui ;
using kairo.unity.util ;
using kairo.unity.surface ;
using system.surface ;
using main ;
using form ;


namespace surface {

public class SurfaceManager : SurfaceManagerBase
{

    /** シングルトンインスタンス */
    internal static SurfaceManager instance_ ;

    /** ビュー */
    public static GameView view_ ;

    /** ゲームパッド */
    public static GamePad gpad_ ;

    /** ゲームバナー */
    public static GameBanner gban_ ;

    /** ワイド画面横か。 */
    internal bool wide_ ;

    /** レイアウトモードか */
    internal bool layoutMode_ ;

    private SurfaceManager ( )
    {
    }

    /** サーフェースを初期化する。 */
    public static void Setup ( )
    {
        // Repeated calls return here, so the orientation flag and the surface list are set only by
        // the first call.
        if ( instance_ != null ) return ;
        instance_ = new SurfaceManager() ;
        
        IApplication app = IApplication.GetCurrentApp() ;
        // wide_ is true when the longer side matches the app's base orientation. With IsSide
        // false, an 800x480 panel gives true; with IsSide true the comparison is reversed, so the
        // same panel gives false.
        if ( ! app.IsSide() )
        {
            instance_.wide_ = (app.GetWidth() > app.GetHeight()) ;
        }
        else
        {
            instance_.wide_ = (app.GetWidth() < app.GetHeight()) ;
        }
        
        Canvas canvas = Canvas.GetInstance() ;
        canvas.SetSurfaceManager( instance_ ) ;
        
        JarInflater ji = null ;
        try {
            // Both loaders read from the one inflater opened on system.dat, GameView first and
            // GamePad second.
            ji = new JarInflater(Storage.Read(3,false,"system.dat")) ;

            GameView.Load( ji ) ;
            GamePad.Load( ji ) ;
        
        } catch ( Exception ){
        } finally {
            // The finally block closes the inflater whether loading succeeded or threw, and a
            // failed load does not stop the surfaces below from being added.
            if ( ji != null ) ji.Close() ;
            ji = null ;
        }
            
        // Each surface is stored in its static field as well as listed, so other code reaches it
        // through view_, gpad_ and gban_; the add order is the order kept in the base list.
        instance_.surfaceList_.Add( view_ = GameView.GetInstance() ) ;
        instance_.surfaceList_.Add( gpad_ = GamePad.GetInstance() ) ;
        instance_.surfaceList_.Add( gban_ = GameBanner.GetInstance() ) ;
    }

    /** レイアウトモードで、サーフェースの座標レイアウトを調整する。 */
    public override void AdjustSurfaceLayout ( )
    {
        AppData appData = AppData.GetInstance() ;
        Canvas canvas = Canvas.GetInstance() ;
        TouchEffectManager touchEffectManager = TouchEffectManager.GetInstance() ;
        FormManager formManager =FormManager.GetInstance() ;

        // With no form open the method returns before any surface is touched.
        if ( formManager.GetFormsNum() == 0 ) return ;
        FormBase form = formManager.GetForm( 0 ) ;
        
        // A pad height of zero marks a pad not yet laid out; this decides below whether to wait
        // after a fullscreen switch.
        bool padInitialized = ( gpad_.GetHeight() ==0 ) ;
        
        // Running this first brings Config.ADMOB_ENABLE up to date before the banner height is
        // subtracted below.
        UpdateAdMobView() ;
        
        // The status bar height and position are queried only when the canvas reports they have
        // not been fetched yet.
        if ( ! canvas.IsGetStatusBarHeight() )
        {
            canvas.GetStatusBarHeight() ;
        }

        if ( ! canvas.IsGetStatusBarPosition() )
        {
            canvas.GetStatusBarPosition() ;
        }

        IApplication app = IApplication.GetCurrentApp() ;

        int panelWidth = app.GetWidth() ;
        int panelHeight = app.GetHeight() ;
        int canvasWidth = canvas.GetWidth2() ;
        int canvasHeight = canvas.GetHeight2() ;
        
        // When the panel does not match the orientation recorded in wide_, width and height are
        // swapped for both panel and canvas, so the math below always sees the recorded
        // orientation. For example, with wide_ false and IsSide false, an 800x480 panel becomes
        // 480x800.
        if ( ( !wide_ && (!app.IsSide() ? panelWidth>panelHeight : panelWidth<panelHeight) )
         || (  wide_ && (!app.IsSide() ? panelWidth<panelHeight : panelWidth>panelHeight) ) )
        {
            int temp = panelWidth;
            panelWidth = panelHeight;
            panelHeight = temp;
            temp = canvasWidth;
            canvasWidth = canvasHeight;
            canvasHeight = temp;
        }

        // The banner height is taken off only in portrait or when Config.AD_SIZE is 4, and then
        // only when ads are enabled.
        if ( Config.AD_SIZE==4 || panelHeight > panelWidth )
        {
            //バナー広告を有効にしている場合は、ビューポートはバナー広告を除いた、空きの領域サイズで表示する。
            if ( Config.ADMOB_ENABLE )
            {
                panelHeight -= AdMobView.GetAdHeight() ;
                canvasHeight -= AdMobView.GetAdHeight() ;
            }
        }
        
        float appScale = app.GetScaleRatio( true ) ;

        // With an app scale of 100, padScale is 240, and the pad ratio set below is 240*100/320 =
        // 75.
        float padScale = 240f*appScale/100 ;
        float padScaleToViewDef = 320 ;
            
        view_.SetScaleRatio( app.GetScaleRatio( false ) ) ;
        gpad_.SetScaleRatio( padScale*100/padScaleToViewDef ) ;
        
        // These are the sizes before the relayout; they are compared at the end to decide which
        // surfaces lose their touch effects.
        int initViewWidth = view_.GetWidth() ;
        int initViewHeight = view_.GetHeight() ;
        int initPadWidth = gpad_.GetWidth() ;
        int initPadHeight = gpad_.GetHeight() ;
        
        float viewScale = view_.GetScaleRatio() ;
        float padViewScale = gpad_.GetScaleRatio() ;
        
        // The view starts as a square of 240 scaled units, so a viewScale of 150 gives 360x360.
        // The added 0.01 keeps results such as 359.999 from truncating one pixel low.
        view_.SetSize( (int)(240*viewScale/100+0.01f), (int)(240*viewScale/100+0.01f) ) ;
        
        gpad_.SetSize( view_.GetWidth(), canvasHeight ) ;

        //パッド高さをパネルサイズから自動調整する
        int PADHEIGHT_FULL = (int)(GamePad.SIZE_FULL*padViewScale/100+0.01f) ;
        // Each threshold is a GamePad size constant scaled by the pad ratio; with a ratio of 75, a
        // constant of 100 becomes 75 pixels.
        int PADHEIGHT_PLAIN = (int)(GamePad.SIZE_PLAIN*padViewScale/100+0.01f) ;
        int PADHEIGHT_PLAIN_MIN = (int)(GamePad.SIZE_PLAIN_MIN*padViewScale/100+0.01f) ;

        // va is the vertical room left in the panel under the square view.
        int va = panelHeight - view_.GetHeight() ;

        int padMode=gpad_.GetMode() ;

        if ( va < PADHEIGHT_PLAIN_MIN )
        {
            padMode = GamePad.MODE_OVERLAP ;
        }
        else if ( va < PADHEIGHT_FULL )
        {
            padMode = GamePad.MODE_PLAIN ;
        }
        else
        {
            padMode = ( appData.sysSave_ != null && appData.sysSave_.ints != null
                            ? appData.sysSave_.ints[AppData.SYSSAVEI_PADMODE]
                            : GamePad.MODE_PLAIN ) ;
        }
        padMode = GamePad.MODE_OVERLAP ;
        
        // SetMode is called only when the mode actually changes.
        if ( padMode != gpad_.GetMode() )
        {
            gpad_.SetMode( padMode ) ;
        }

        // The pad reserves height only in full or plain mode. In plain mode the status bar height
        // is taken from the free room first, and the pad gets at most PADHEIGHT_PLAIN. For
        // example, va 200, bar 40 and plain 120 give 120, while va 140 gives 100.
        int PADHEIGHT = 0 ;
        if ( padMode == GamePad.MODE_FULL )
        {
            PADHEIGHT = PADHEIGHT_FULL ;
        }
        else if ( padMode == GamePad.MODE_PLAIN)
        {
            va -= canvas.GetStatusBarHeight() ;
            PADHEIGHT = ( va < PADHEIGHT_PLAIN ? va : PADHEIGHT_PLAIN ) ;
        }
        gpad_.SetHeight( PADHEIGHT ) ;

        bool fullScreeen=false ;
        if ( padMode == GamePad.MODE_OVERLAP )
        {
            fullScreeen=false ;
        }
        // Fullscreen is switched only when the wanted state differs. When the pad had not been
        // laid out yet, the thread sleeps 100 ms before going on.
        if ( fullScreeen != canvas.IsFullscreen() )
        {
            canvas.Fullscreen( fullScreeen ) ;
            if ( padInitialized )
            {
                try
                {
                    JThread.Sleep( 100L ) ;
                }
                catch(Exception){}
            }
        }
        
        // The canvas size is read again and the banner height subtracted under the same rule as
        // above, because the earlier values predate the fullscreen switch and may have been
        // swapped.
        canvasWidth = canvas.GetWidth2() ;
        canvasHeight = canvas.GetHeight2() ;
        if ( Config.AD_SIZE==4 || panelHeight > panelWidth )
        {
            if ( Config.ADMOB_ENABLE )
            {
                canvasHeight -= AdMobView.GetAdHeight() ;
            }
        }

        //高さは画面いっぱいにして、そこを埋めるようにゲームビューの座標を調整する
        //高さいっぱいにしているので、ゲームビューは下に表示する
        if ( padMode == GamePad.MODE_OVERLAP )
        {
            view_.SetSize( canvasWidth, canvasHeight ) ;
            view_.SetLocation( 0, 0 ) ;
        }
        else
        {
            // In other modes the view takes the canvas height above the pad. In layout mode that
            // height is capped by the viewport's second value scaled by viewScale.
            int viewHeightMax=0 ;
            if ( layoutMode_ )
            {
                int[] r = app.GetViewport() ;
                viewHeightMax = (int)(r[1]*viewScale/100+0.01f);
            }
            view_.SetHeight( canvasHeight-PADHEIGHT ) ;
            if ( 0 < viewHeightMax && viewHeightMax < view_.GetHeight() )
            {
                view_.SetHeight( viewHeightMax ) ;
            }
            // The view is centred horizontally and sits right on top of the pad. For example,
            // canvas 720x1280, view width 360 and PADHEIGHT 300 give a height of 980 and a
            // location of 180, 0.
            view_.SetLocation( (canvasWidth-view_.GetWidth())/2, canvasHeight-(view_.GetHeight()+PADHEIGHT) ) ;
        }
        // The pad is sized to the whole canvas and placed at the top, centred horizontally.
        gpad_.SetSize( canvasWidth, canvasHeight ) ;
        gpad_.SetLocation( (canvasWidth-gpad_.GetWidth())/2, 0 ) ;
        
        // A negative y, which occurs when the view and pad together are taller than the canvas, is
        // clamped to the top edge.
        if ( view_.GetY()<0 ) view_.SetLocation( view_.GetX(), 0 ) ;
        
        //高さと幅が変わった場合はエフェクトをクリアする
        if ( initPadWidth != gpad_.GetWidth() || initPadHeight != gpad_.GetHeight() )
        {
            // Effects hold coordinates relative to their surface, so a resized surface has its
            // effects removed.
            touchEffectManager.RemoveSurface( gpad_ ) ;
        }
        if ( initViewWidth != view_.GetWidth() || initViewHeight != view_.GetHeight() )
        {
            touchEffectManager.RemoveSurface( view_ ) ;
        }
        
        // The banner sits just below the canvas height, which is already reduced by the ad height,
        // and spans the full panel width.
        gban_.SetLocation( 0, canvasHeight ) ;
        gban_.SetSize( panelWidth, kairo.unity.ad.AdMobView.GetAdHeight() ) ;
    }
    
    /** 描画する */
    public override void Draw ( Graphics g )
    {
        Canvas canvas = Canvas.GetInstance() ;
        TouchEffectManager touchEffectManager = TouchEffectManager.GetInstance() ;
        // Surfaces are drawn first so effects paint over them. Frame runs after drawing, so an
        // effect that has just finished is drawn once more before it is removed.
        base.Draw( g ) ;
        touchEffectManager.Draw( g ) ;
        touchEffectManager.Frame() ;
    }

    /** 描画する。 */
    public override void DrawComponents ( Graphics g )
    {
        // Components are drawn only while visibleTouchRange_ is set and the pad or the view is
        // being touched.
        if ( gpad_.visibleTouchRange_ )
        {
            if ( gpad_.IsTouch() || view_.IsTouch() )
            {
                base.DrawComponents( g ) ;
            }
        }
    }
    
    /** バナー広告を更新する。 */
    public void UpdateAdMobView ( )
    {
        Canvas canvas = Canvas.GetInstance() ;
        
        system.KairoService ks=system.KairoService.GetInstance();
        system.billing.MyBilling purchase = system.billing.MyBilling.GetInstance() ;
        
        // Ads are decided again only after the service is initialised. They are enabled outside
        // the editor when the ad-off item is not provisioned and the form manager is not
        // capturing. Before that, Config.ADMOB_ENABLE keeps its current value.
        if ( ks.IsInit() )
        {
            Config.ADMOB_ENABLE = ( ! Config.UNITY_EDITOR
                            && ! purchase.GetItem( system.billing.MyBilling.ITEM_AD_OFF ).CheckProvision()
                            && ! IApplication.GetCurrentApp().GetFormManager().IsCapturing() ) ;
        }
        canvas.UpdateAdMobView( ) ;

        GamePad.SIZE_PLAIN = 65 ;
    }

    /** 画面レイアウトモードに入るか。 */
    public void SetLayoutMode ( bool enable )
    {
        layoutMode_ = enable ;
    }

    /** 画面レイアウトモードか。 */
    public bool IsLayoutMode ( )
    {
        return layoutMode_ ;
    }
}

}
