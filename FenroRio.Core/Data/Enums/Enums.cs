/*
 * Gives each DataItemType a Portuguese display name in singular and plural plus an icon string,
 * all held in one private lookup table. The extension methods read that table: one takes the enum
 * directly, the other parses a string first and hands back the original string when parsing fails.
 */
using System;
using System.Collections.Generic;

namespace FenroRio.Core.Data.Enums
{
	public static class DataItemEnums
	{
		public enum DataItemType
		{
			Additional, AluguelPizzaiolo, Bar, Book, Branch, Company, DocumentCategory, Establishment, Event, Events, Food, Fraternidade, FraternidadeItem, InformationForWork, Inscription, Person, Pet, Product, Room, Service, Speaker, Store, Unknown, Vehicle
		}

		/// <summary>
		/// Holds one entry for each of the 24 enum members; a member added without an entry here
		/// makes ToPresentation and GetIcon throw KeyNotFoundException for it. Several members
		/// share an icon string.
		/// </summary>
		static readonly Dictionary<DataItemType, (string One, string Many, string Icon)> Info = new Dictionary<DataItemType, (string, string, string)>
		{
			[DataItemType.Additional] = ("Adicional", "Adicionais", "\uF055"),
			[DataItemType.AluguelPizzaiolo] = ("Aluguel de Pizzaiolo", "Aluguéis de Pizzaiolo", "\uF818"),
			[DataItemType.Bar] = ("Bar", "Bares", "\uF000"),
			[DataItemType.Book] = ("Livro", "Livros", "\uF02D"),
			[DataItemType.Branch] = ("Filial", "Filiais", "\uF1AD"),
			[DataItemType.Company] = ("Empresa", "Empresas", "\uF1AD"),
			[DataItemType.DocumentCategory] = ("Categoria de Documento", "Categorias de Documento", "\uF15B"),
			[DataItemType.Establishment] = ("Estabelecimento", "Estabelecimentos", "\uF54E"),
			[DataItemType.Event] = ("Evento", "Eventos", "\uF073"),
			[DataItemType.Events] = ("Eventos", "Eventos", "\uF073"),
			[DataItemType.Food] = ("Comida", "Comidas", "\uF2E7"),
			[DataItemType.Fraternidade] = ("Fraternidade", "Fraternidades", "\uF0C0"),
			[DataItemType.FraternidadeItem] = ("Item da Fraternidade", "Itens da Fraternidade", "\uF0C0"),
			[DataItemType.InformationForWork] = ("Informação para o Trabalho", "Informações para o Trabalho", "\uF0B1"),
			[DataItemType.Inscription] = ("Inscrição", "Inscrições", "\uF3FF"),
			[DataItemType.Person] = ("Pessoa", "Pessoas", "\uF007"),
			[DataItemType.Pet] = ("Pet", "Pets", "\uF1B0"),
			[DataItemType.Product] = ("Produto", "Produtos", "\uF466"),
			[DataItemType.Room] = ("Sala", "Salas", "\uF236"),
			[DataItemType.Service] = ("Serviço", "Serviços", "\uF7D9"),
			[DataItemType.Speaker] = ("Palestrante", "Palestrantes", "\uF130"),
			[DataItemType.Store] = ("Loja", "Lojas", "\uF54E"),
			[DataItemType.Unknown] = ("Item", "Itens", "\uF128"),
			[DataItemType.Vehicle] = ("Veículo", "Veículos", "\uF1B9"),
		};

		/// <summary>
		/// Throws KeyNotFoundException for a value with no entry, such as a number cast to
		/// DataItemType outside the declared members.
		/// </summary>
		public static string ToPresentation(this DataItemType type, bool plural = false) => plural ? Info[type].Many : Info[type].One;

		/// <summary>
		/// Parsing ignores case, so "pet" gives "Pet" or "Pets", and "3" parses to Book and gives
		/// "Livro"; IsDefined rejects numbers like "99" that parse but name no member, and those,
		/// null and unknown names come back unchanged.
		/// </summary>
		public static string ToPresentation(this string type, bool plural = false) =>
			Enum.TryParse(type, true, out DataItemType parsed) && Enum.IsDefined(typeof(DataItemType), parsed) ? parsed.ToPresentation(plural) : type;

		/// <summary>
		/// Not an extension method, unlike the two above; it throws the same way for values without
		/// an entry.
		/// </summary>
		public static string GetIcon(DataItemType type) => Info[type].Icon;
	}
}
