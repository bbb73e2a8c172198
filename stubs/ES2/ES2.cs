// Stand-in for Easy Save 2: one JSON file per identifier under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UniRx;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        Converters = { new ReactivePropertyConverter() },
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AllFields } },
    };

    public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

    public static T Load<T>(string identifier) => JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), options);

    public static List<T> LoadList<T>(string identifier) => Load<List<T>>(identifier);

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string identifier) => Load<Dictionary<TKey, TValue>>(identifier);

    public static void Save<T>(T data, string identifier)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(data, options));
    }

    public static void Save<T>(List<T> data, string identifier) => Save<List<T>>(data, identifier);

    public static void Delete(string identifier) => File.Delete(PathOf(identifier));

    /// <summary>
    /// The identifier is taken whole as a file name in this stub, while Easy Save 2 reads a ?tag=
    /// part of an identifier to keep several values in one file.
    /// </summary>
    static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

    // A saved class of the game is written field by field, private and auto-property fields too.
    static void AllFields(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object || info.Type.Assembly == typeof(object).Assembly)
        {
            return;
        }
        info.Properties.Clear();
        for (var t = info.Type; t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                var p = info.CreateJsonPropertyInfo(f.FieldType, name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }
        info.CreateObject ??= () => RuntimeHelpers.GetUninitializedObject(info.Type);
    }

    // A ReactiveProperty is saved as its Value and loaded as a new ReactiveProperty.
    sealed class ReactivePropertyConverter : JsonConverterFactory
    {
        public override bool CanConvert(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ReactiveProperty<>);

        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) =>
            (JsonConverter)Activator.CreateInstance(typeof(Of<>).MakeGenericType(t.GetGenericArguments()));

        sealed class Of<T> : JsonConverter<ReactiveProperty<T>>
        {
            public override ReactiveProperty<T> Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) =>
                new ReactiveProperty<T>(JsonSerializer.Deserialize<T>(ref reader, o));

            public override void Write(Utf8JsonWriter writer, ReactiveProperty<T> value, JsonSerializerOptions o) =>
                JsonSerializer.Serialize(writer, value.Value, o);
        }
    }
}
