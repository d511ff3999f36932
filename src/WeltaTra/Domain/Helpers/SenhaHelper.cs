/*
 * Builds pronounceable passwords by alternating consonant and vowel, starting with a consonant;
 * length 4 gives a consonant-vowel-consonant-vowel string, and zero or less gives an empty one.
 */
using System;
using System.Text;

namespace WeltaTra.Domain.Helpers
{
    public static class SenhaHelper
    {
        private const string Consoantes = "bcdfghjklmnprstvz";
        private const string Vogais = "aeiou";
        private static readonly Random _aleatorio = new Random();

        public static string GerarSenhaPronunciavel(int tamanho)
        {
            var senha = new StringBuilder();
            for (var i = 0; i < tamanho; i++)
            {
                var letras = i % 2 == 0 ? Consoantes : Vogais;
                senha.Append(letras[_aleatorio.Next(letras.Length)]);
            }
            return senha.ToString();
        }
    }
}
