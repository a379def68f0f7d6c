/*
 * A hand-written parser walks the text with one cursor, _position, shared by all helpers. Parse
 * loops over expressions, ParseExpression reads a word and an optional bracketed argument list,
 * and ParseValue reads one quoted or bare token. Each helper returns an error message or null
 * instead of throwing, and the first error stops the loop. Afterwards Result holds success, the
 * message and the position where parsing stopped, and LineBody is set only on success. Parse
 * resets all state, so an instance can be reused for many lines, but not from two threads at once.
 */
using System.Collections.Generic;
using System.Text;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// Parses one line of a role description into expressions, separated by white space or ';'.
    /// An expression is a function call, name(argument, ...), or a plain word or quoted string.
    /// Arguments are quoted strings ("..." or '...', a doubled quote stands for one) or bare text
    /// without white space, quotes, ',', ';' or brackets, so DOMAIN\user needs no quotes.
    /// </summary>
    public class Line
    {
        private string _text;
        private int _position;
        private ParseResult _result;
        private LineBody _lineBody;

        public ParseResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Null when parsing failed.
        /// </summary>
        public LineBody LineBody
        {
            get { return _lineBody; }
        }

        public void Parse(string text)
        {
            // Null input is treated as an empty line, which parses successfully into a body with
            // no expressions.
            _text = text ?? string.Empty;
            _position = 0;
            _lineBody = null;

            var body = new LineBody();
            string error = null;
            SkipSeparators();
            while (error == null && _position < _text.Length)
            {
                Expression expression;
                error = ParseExpression(out expression);
                if (error == null)
                {
                    body.Expressions.Add(expression);
                    // Expressions must be separated. For 'a(b)c', a(b) is read, then 'c' is found
                    // where a separator is expected, so parsing fails with the position on 'c'.
                    if (_position < _text.Length && !IsSeparator(_text[_position]))
                    {
                        error = "Expected a separator.";
                    }
                    SkipSeparators();
                }
            }

            if (error == null)
            {
                _lineBody = body;
            }
            _result = new ParseResult(error == null, error, _position);
        }

        private string ParseExpression(out Expression expression)
        {
            expression = null;
            string word;
            string error = ParseValue(out word);
            if (error != null)
            {
                return error;
            }

            // The position after the word is saved because white space is skipped while looking
            // for '('. If no bracket follows, the cursor goes back so that Parse still sees the
            // white space as a separator.
            int afterWord = _position;
            SkipWhiteSpace();
            if (_position < _text.Length && _text[_position] == '(')
            {
                _position++;
                var arguments = new List<string>();
                SkipWhiteSpace();
                // 'f()' gives a function with no arguments. A trailing comma, as in 'f(a,)', fails
                // in ParseValue with "Unexpected character ')'".
                if (_position < _text.Length && _text[_position] == ')')
                {
                    _position++;
                }
                else
                {
                    while (true)
                    {
                        string argument;
                        SkipWhiteSpace();
                        error = ParseValue(out argument);
                        if (error != null)
                        {
                            return error;
                        }
                        arguments.Add(argument);
                        SkipWhiteSpace();
                        if (_position >= _text.Length)
                        {
                            return "Missing ')'.";
                        }
                        char c = _text[_position++];
                        if (c == ')')
                        {
                            break;
                        }
                        if (c != ',')
                        {
                            // Stepping back leaves the reported position on the offending
                            // character.
                            _position--;
                            return "Expected ',' or ')'.";
                        }
                    }
                }
                expression = new Expression(new ExpressionBody(new Function(word, arguments)));
                return null;
            }

            _position = afterWord;
            expression = new Expression(new ExpressionBody(word));
            return null;
        }

        /// <summary>
        /// Reads a quoted string or a bare word at the current position.
        /// </summary>
        private string ParseValue(out string value)
        {
            value = null;
            if (_position >= _text.Length)
            {
                return "Unexpected end of line.";
            }

            char quote = _text[_position];
            var builder = new StringBuilder();
            // Inside quotes a doubled quote stands for one, so 'it''s' gives it's. The other kind
            // of quote is taken literally.
            if (quote == '"' || quote == '\'')
            {
                _position++;
                while (true)
                {
                    if (_position >= _text.Length)
                    {
                        return "Missing closing quote.";
                    }
                    char c = _text[_position++];
                    if (c == quote)
                    {
                        if (_position < _text.Length && _text[_position] == quote)
                        {
                            builder.Append(quote);
                            _position++;
                            continue;
                        }
                        break;
                    }
                    builder.Append(c);
                }
                value = builder.ToString();
                return null;
            }

            while (_position < _text.Length && IsBareChar(_text[_position]))
            {
                builder.Append(_text[_position++]);
            }
            // An empty bare word means the current character can't start a value, for example ','
            // or ')'. Indexing is in range here because the end of the text was checked at the
            // top.
            if (builder.Length == 0)
            {
                return string.Format("Unexpected character '{0}'.", _text[_position]);
            }
            value = builder.ToString();
            return null;
        }

        private void SkipWhiteSpace()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
            {
                _position++;
            }
        }

        private void SkipSeparators()
        {
            while (_position < _text.Length && IsSeparator(_text[_position]))
            {
                _position++;
            }
        }

        private static bool IsSeparator(char c)
        {
            return c == ';' || char.IsWhiteSpace(c);
        }

        private static bool IsBareChar(char c)
        {
            return !char.IsWhiteSpace(c) && c != '"' && c != '\'' && c != ',' && c != ';' && c != '(' && c != ')';
        }
    }
}
