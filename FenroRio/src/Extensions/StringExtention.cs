/*
 * Validates Brazilian CPF and CNPJ numbers by the mod-11 check-digit rule and tests strings for
 * any letter or digit. The two validators differ only in length and weight tables, and
 * HasValidCheckDigits recomputes both check digits through CheckDigit.
 */
using System.Linq;

namespace FenroRio.Extensions
{
    public static class StringExtention
    {
        /// <summary>
        /// Brazilian CPF: 11 digits (punctuation ignored), not all equal, with both check digits right.
        /// </summary>
        public static bool IsCPF(this string value)
        {
            return HasValidCheckDigits(value, 11, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        /// <summary>
        /// Brazilian CNPJ: 14 digits (punctuation ignored), not all equal, with both check digits right.
        /// </summary>
        public static bool IsCNPJ(this string value)
        {
            return HasValidCheckDigits(value, 14, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }


        public static bool ContainsLetters(this string value)
        {
            return value != null && value.Any(char.IsLetter);
        }

        public static bool ContainsNumber(this string value)
        {
            return value != null && value.Any(char.IsDigit);
        }

        static bool HasValidCheckDigits(string value, int length, int[] firstWeights, int[] secondWeights)
        {
            // Null counts as empty, so it fails the length test and gives false.
            var digits = new string((value ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length != length || digits.All(c => c == digits[0]))
                return false;
            return digits[length - 2] - '0' == CheckDigit(digits, firstWeights) && digits[length - 1] - '0' == CheckDigit(digits, secondWeights);
        }

        static int CheckDigit(string digits, int[] weights)
        {
            // Only the first weights.Length digits are weighted, so the longer second table also
            // covers the first check digit.
            var sum = weights.Select((w, i) => (digits[i] - '0') * w).Sum();
            var rest = sum % 11;
            // E.g. a sum of 295 leaves 9 and gives 2, while a remainder of 0 or 1 gives 0.
            return rest < 2 ? 0 : 11 - rest;
        }
    }
}
