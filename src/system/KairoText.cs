/*
 * Looks up display text for the current language. LT first asks Language.TranslateText and returns
 * any changed result. For Japanese it returns the text unchanged; otherwise it searches the static
 * translation table, matching on column 0 and returning column 1.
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

namespace system {

public class KairoText
{
    /** 翻訳テーブルの変換を行っているか */
    private static bool convertTranslateTable_ ;
    public KairoText()

    {

    }

    /** 翻訳テーブル */
    private static string[][] TRANSLATE_TABLE=new string[0][] ;

    /** 翻訳文字列を返す */
    public static string LT( string text )
    {
        string lt=kairo.unity.util.Language.TranslateText( text, true ) ;
        // Strings are compared by value, so a result equal to the input falls through to the
        // checks below.
        if ( lt != text )
        {
            return lt ;
        }
        if ( kairo.unity.util.Language.Japanese() )
        {
            return text ;
        }

        // Table entries are rewritten in place once per process, turning newlines into <br> so
        // they match the lookup key built from the input in the same way.
        if ( ! convertTranslateTable_ )
        {
            //翻訳テーブルの下処理。改行\nを抜く。
            for ( int c2=0 ; c2<TRANSLATE_TABLE.Length ; c2++ )
            {
                for ( int c3=0 ; c3<TRANSLATE_TABLE[c2].Length ; c3++ )
                {
                    //行数分繰り返す
                    TRANSLATE_TABLE[c2][c3]=StringUtil.Replace( TRANSLATE_TABLE[c2][c3], "\n", ( "<br>" ) ) ;
                }
            }
            convertTranslateTable_=true ;
        }
        string lang=StringUtil.Replace( text, "\n", ( "<br>" ) ) ;

        //迷わず翻訳テーブルから見る。
        int l=1 ;
        for ( int c=0 ; c<TRANSLATE_TABLE.Length ; c++ )
        {
            // Rows with fewer than two entries are skipped, and the first matching row wins. With
            // no match, the original text is returned with its newlines intact.
            if ( l<TRANSLATE_TABLE[c].Length && TRANSLATE_TABLE[c][0].Equals( lang ) )
            {
                return TRANSLATE_TABLE[c][l] ;//翻訳テーブルの２行目（０は日本語、1は英語）を返す
            }
        }
        return text ;
    }
    
    /** 翻訳文字列を返す */
    public static string LT( string text, string arg )
    {
        // Both argument overloads translate first, then pass the result and the argument to
        // StringUtil.Replace; the int version converts the number to a string first.
        return StringUtil.Replace( LT( text ), arg ) ;
    }
    
    /** 翻訳文字列を返す */
    public static string LT( string text, int arg )
    {
        return StringUtil.Replace( LT( text ), JString.ValueOf(arg) ) ;
    }
}
}
