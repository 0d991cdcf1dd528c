/*
 * Formulas are compiled by a recursive-descent parser: ParseSum handles + and -, ParseProduct
 * handles * and /, and ParseTerm handles brackets, unary minus, numbers and names, each step
 * wrapping smaller closures into a larger one. Get compiles a formula on first use and caches the
 * closure by its exact text, so Evaluate and CompileFunctions share one cache. Register only
 * queues text in Pending, and CompileFunctions drains that queue. Malformed text throws
 * FormatException and is never cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The size formulas of the size controllers ("messageHeight + 40", "isEmperor * 60 + 120"):
/// numbers, parameter names (a parameter not set counts 0), + - * / and brackets, compiled once
/// into functions of the parameters. CompileFunctions compiles the ones the loaded controllers
/// named, so that no layout has to.
/// </summary>
public static class PreferableSizeFunctions
{
    /// <summary>
    /// Keyed by the exact formula text, so "a+1" and "a + 1" compile and cache as separate entries.
    /// </summary>
    private static readonly Dictionary<string, Func<IDictionary<string, float>, float>> Functions = new Dictionary<string, Func<IDictionary<string, float>, float>>();
    /// <summary>
    /// Register checks only Functions, so a formula registered twice before compiling appears twice
    /// here; the second Get just hits the cache.
    /// </summary>
    private static readonly List<string> Pending = new List<string>();

    /// <summary>
    /// A formula to compile with the next CompileFunctions.
    /// </summary>
    public static void Register(string formula)
    {
        // Null or empty formulas and already compiled ones are not queued.
        if (!string.IsNullOrEmpty(formula) && !Functions.ContainsKey(formula))
        {
            Pending.Add(formula);
        }
    }

    public static void CompileFunctions()
    {
        foreach (string formula in Pending)
        {
            // If a formula throws here, Clear is not reached and the whole queue stays, including
            // formulas already compiled in this pass.
            Get(formula);
        }
        Pending.Clear();
    }

    public static float Evaluate(string formula, IDictionary<string, float> parameters)
    {
        // Compiles on demand if the formula was never compiled; a null parameter dictionary makes
        // every name read as 0.
        return Get(formula)(parameters);
    }

    private static Func<IDictionary<string, float>, float> Get(string formula)
    {
        Func<IDictionary<string, float>, float> function;
        if (!Functions.TryGetValue(formula, out function))
        {
            int position = 0;
            // The whole text must form one sum: "a + 1)" parses "a + 1", then stops at ')', which
            // the length check below reports.
            function = ParseSum(formula, ref position);
            SkipSpaces(formula, ref position);
            if (position != formula.Length)
            {
                throw new FormatException("Unexpected '" + formula[position] + "' in size formula: " + formula);
            }
            // Only a successful parse is cached, so a bad formula throws again on every call.
            Functions[formula] = function;
        }
        return function;
    }

    private static Func<IDictionary<string, float>, float> ParseSum(string text, ref int position)
    {
        // Sums bind loosest and fold to the left: "10 - 4 - 3" becomes (10 - 4) - 3 = 3.
        Func<IDictionary<string, float>, float> left = ParseProduct(text, ref position);
        while (true)
        {
            SkipSpaces(text, ref position);
            if (position >= text.Length || (text[position] != '+' && text[position] != '-'))
            {
                return left;
            }
            char operation = text[position++];
            // Copying into a fresh local lets the lambda capture the current left operand;
            // capturing left itself would see its later reassignment and call itself.
            Func<IDictionary<string, float>, float> first = left;
            Func<IDictionary<string, float>, float> second = ParseProduct(text, ref position);
            left = operation == '+' ? (Func<IDictionary<string, float>, float>)(p => first(p) + second(p)) : p => first(p) - second(p);
        }
    }

    private static Func<IDictionary<string, float>, float> ParseProduct(string text, ref int position)
    {
        // Products bind tighter than sums: "isEmperor * 60 + 120" with isEmperor = 1 gives 60 from
        // here, then 60 + 120 = 180 in ParseSum.
        Func<IDictionary<string, float>, float> left = ParseTerm(text, ref position);
        while (true)
        {
            SkipSpaces(text, ref position);
            if (position >= text.Length || (text[position] != '*' && text[position] != '/'))
            {
                return left;
            }
            char operation = text[position++];
            Func<IDictionary<string, float>, float> first = left;
            Func<IDictionary<string, float>, float> second = ParseTerm(text, ref position);
            // Float division, so dividing by 0 gives infinity or NaN instead of throwing.
            left = operation == '*' ? (Func<IDictionary<string, float>, float>)(p => first(p) * second(p)) : p => first(p) / second(p);
        }
    }

    private static Func<IDictionary<string, float>, float> ParseTerm(string text, ref int position)
    {
        SkipSpaces(text, ref position);
        if (position >= text.Length)
        {
            throw new FormatException("Size formula ends too early: " + text);
        }
        char c = text[position];
        if (c == '(')
        {
            position++;
            // A bracket restarts at the lowest precedence, so "(a + 1) * 2" doubles the whole sum.
            Func<IDictionary<string, float>, float> inner = ParseSum(text, ref position);
            SkipSpaces(text, ref position);
            if (position >= text.Length || text[position] != ')')
            {
                throw new FormatException("Missing ')' in size formula: " + text);
            }
            position++;
            return inner;
        }
        if (c == '-')
        {
            position++;
            // Unary minus applies to a single term: "-a * 2" is (-a) * 2, and "--3" is 3.
            Func<IDictionary<string, float>, float> negated = ParseTerm(text, ref position);
            return p => -negated(p);
        }
        int start = position;
        if (char.IsDigit(c) || c == '.')
        {
            // Digits and dots are taken greedily, so "1.2.3" reaches float.Parse whole and fails
            // there with a FormatException.
            while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
            {
                position++;
            }
            // Invariant culture keeps '.' as the decimal separator whatever the device's locale.
            float value = float.Parse(text.Substring(start, position - start), CultureInfo.InvariantCulture);
            return p => value;
        }
        if (char.IsLetter(c) || c == '_')
        {
            // Names start with a letter or underscore and may then hold digits, as in
            // "row2_height".
            while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
            {
                position++;
            }
            string name = text.Substring(start, position - start);
            // The name is looked up at each evaluation, so one compiled function sees later
            // parameter changes; a missing name gives 0.
            return p =>
            {
                float value;
                return p != null && p.TryGetValue(name, out value) ? value : 0f;
            };
        }
        throw new FormatException("Unexpected '" + c + "' in size formula: " + text);
    }

    private static void SkipSpaces(string text, ref int position)
    {
        // Tabs and line breaks count as spaces too.
        while (position < text.Length && char.IsWhiteSpace(text[position]))
        {
            position++;
        }
    }
}
