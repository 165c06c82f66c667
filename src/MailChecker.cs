/*
 * Validates an email address in two passes. First, the domain after the first @ is converted to
 * its ASCII (IDN) form through a regex callback. Then the whole string must match a pattern for
 * the local part and either a dotted host name or a bracketed IPv4 literal.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class MailChecker
{
    /// <summary>
    /// Set by DomainMapper on a failed conversion and cleared at the start of each check.
    /// </summary>
    private bool invalid; // 無効

    //正規表現メール確認
    public bool IsValidEmail(string strIn)
    {
        invalid = false;
        if (string.IsNullOrEmpty(strIn))
            return false;

        strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);
        if (invalid)
            return false;

        const string pattern =
        @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
        @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        return Regex.IsMatch(strIn, pattern, RegexOptions.IgnoreCase);
    }

    private string DomainMapper(Match match)
    {
        IdnMapping idn = new IdnMapping();

        string domainName = match.Groups[2].Value;
        try
        {
            // A domain IdnMapping cannot convert throws ArgumentException, which is turned into a
            // false result.
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            invalid = true;
        }
        return match.Groups[1].Value + domainName;
    }  
}
