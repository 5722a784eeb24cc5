/*
 * Keeps the shared list of live touch effects and a pool of reusable instances. AddEffect takes a
 * pooled effect that is not in the live list, or creates and pools a new one, then initialises it
 * and makes it live. Removals only take effects out of the live list, so they stay in the pool for
 * reuse. Each frame the surface manager draws every live effect and then calls Frame, which drops
 * the effects that report completion.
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
public class TouchEffectManager
{
    /** シングルトンインスタンス */
    internal static TouchEffectManager instance_ ;
    
    /** エフェクトのリスト */
    public FastVector<TouchEffect> effects = new FastVector<TouchEffect>() ;

    /** エフェクト描画用のオブジェクトリスト */
    private FastVector<TouchEffect> effectsBuffer_ = new FastVector<TouchEffect>() ;

    private TouchEffectManager ( )
    {
    }

    /** シングルトンインスタンスを返す。 */
    public static TouchEffectManager GetInstance ( )
    {
        // The instance is created on the first request and returned on every later one.
        if ( instance_ != null )
        {
            return instance_ ;
        }
        instance_ = new TouchEffectManager() ;
        return instance_ ;
    }

    /** エフェクトを追加する。 */
    public void Add ( TouchEffect effect )
    {
        effects.Add( effect ) ;
    }

    /** フレーム進める。 */
    public void Frame ( )
    {
        // Iterating from the end keeps the indexes of unvisited effects valid when one is removed;
        // the removal loops below rely on the same order.
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            bool result = effects.ElementAt( i ).Frame() ;
            if ( result )
            {
                effects.RemoveElementAt( i ) ;
            }
        }
    }

    /** 描画する。 */
    public void Draw ( Graphics g )
    {
        for ( int i = 0; i < effects.Size(); i ++ )
        {
            // Each draw is isolated: an exception from one effect is logged only when Config.PRINT
            // is set, and the remaining effects are still drawn.
            try {
                TouchEffect te=effects.ElementAt( i ) ;
                te.Draw( g ) ;
            } catch (Exception e) {
                if ( Config.PRINT )Log.Info(e) ;
            }
        }
    }

    /** エフェクトを全部クリアする。 */
    public void Clear ( )
    {
        // Clearing empties only the live list; the instances stay in the pool.
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            RemoveEffect( i ) ;
        }
        effects.RemoveAllElementsKeep() ;
    }
    
    /** エフェクトを除去する。 */
    public void RemoveEffect ( TouchEffect effect )
    {
        effects.RemoveElement( effect ) ;
    }

    /** エフェクトを除去する。 */
    public void RemoveEffect ( int index )
    {
        effects.RemoveElementAt( index ) ;
    }

    /** 指定サーフェースのエフェクトを全部除去する。 */
    public void RemoveSurface ( SurfaceBase surface)
    {
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            if ( effects.ElementAt( i ).surface_ == surface )
            {
                RemoveEffect( i ) ;
            }
        }
    }

    /** 指定IDのエフェクトを全部除去する。 */
    public void RemoveId ( int id )
    {
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            if ( effects.ElementAt( i ).id_ == id )
            {
                RemoveEffect( i ) ;
            }
        }
    }

    /** 指定のサーフェース・コンポーネントIDのエフェクトを全部除去する。 */
    public void RemoveComponentId ( SurfaceBase surface, int componentId )
    {
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            TouchEffect effect = effects.ElementAt( i ) ;
            // The match is on the component id decoded from each stored key, so effects whose full
            // keys differ but share that id are all removed.
            if ( effect.surface_ == surface && TouchComponent.GetId( effect.key_ ) == componentId )
            {
                RemoveEffect( i ) ;
            }
        }
    }


    /** 指定のサーフェースのコンポーネントキーのエフェクトを全部除去する。 */
    public void RemoveComponentKey ( SurfaceBase surface, long componentKey )
    {
        for ( int i = effects.Size()-1; i >= 0; i -- )
        {
            TouchEffect effect = effects.ElementAt( i ) ;
            if ( effect.surface_ == surface && effect.key_ == componentKey )
            {
                RemoveEffect( i ) ;
            }
        }
    }

    /** エフェクトを指定する。 */

    public TouchEffect AddEffect ( SurfaceBase surface, int id, float x, float y, TouchComponent component )
    {
        return AddEffect( surface, id, x, y, component, null ) ;
    }

    /** エフェクトを指定する。 */

    public TouchEffect AddEffect ( SurfaceBase surface, int id, float x, float y, TouchComponent component, Object arg )
    {
        TouchEffect effect=null ;
        // A pooled effect is free when it is absent from the live list; with pool A, B and A live,
        // B is reused. Contains scans too, so the cost grows with both lists.
        for ( int i=0 ; i<effectsBuffer_.Size() ; i++ )
        {
            TouchEffect e=effectsBuffer_.ElementAt( i ) ;
            if ( effects.Contains( e ) )
            {
                continue ;
            }
            effect=e ;
            break ;
        }
        if ( effect == null )
        {
            effectsBuffer_.Add( effect=new TouchEffect() ) ;
        }
        // The instance is returned so the caller can set velocity, acceleration or other fields
        // after Init.
        effect.Init( surface, id, x, y, component, arg ) ;
        Add( effect ) ;
        return effect ;
    }
}

}
