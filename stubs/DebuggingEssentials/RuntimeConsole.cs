// Stand-in for the DebuggingEssentials runtime console: typed lines run the registered command methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DebuggingEssentials
{
    public enum AccessLevel
    {
        Admin,
        Player
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ConsoleCommandAttribute : Attribute
    {
        public string command;
        public string description;
        internal readonly string m_strPrefix;

        public ConsoleCommandAttribute(string _strPrefix, string _strDescription, AccessLevel _eAccessLevel)
        {
            m_strPrefix = _strPrefix;
            description = _strDescription;
        }

        public ConsoleCommandAttribute(AccessLevel _eAccessLevel) : this(string.Empty, string.Empty, _eAccessLevel)
        {
        }
    }

    public static class WindowManager
    {
        public static bool s_bEnableConsoleAndInspector;
    }

    public static class RuntimeConsole
    {
        private static readonly List<(string strName, string strDescription, object target, MethodInfo method)> s_liCommands = new List<(string, string, object, MethodInfo)>();

        public static event Action<bool> onSetActive;
        public static event Action<bool> onInputFocusChanged;

        public static bool bIsActive { get; private set; }

        public static void Register(object _instance)
        {
            foreach (MethodInfo method in _instance.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ConsoleCommandAttribute attribute = method.GetCustomAttribute<ConsoleCommandAttribute>();
                if (attribute == null)
                    continue;
                string strName = attribute.m_strPrefix + attribute.command;
                s_liCommands.RemoveAll(x => x.strName.Equals(strName, StringComparison.OrdinalIgnoreCase));
                s_liCommands.Add((strName, attribute.description, _instance, method));
            }
        }

        public static void Unregister(object _instance)
        {
            s_liCommands.RemoveAll(x => x.target == _instance);
        }

        public static void SetActive(bool _bActive)
        {
            if (_bActive && !WindowManager.s_bEnableConsoleAndInspector)
            {
                Debug.Log("The console is disabled.");
                return;
            }
            if (_bActive == bIsActive)
                return;
            bIsActive = _bActive;
            if (_bActive)
            {
                onSetActive?.Invoke(true);
                onInputFocusChanged?.Invoke(true);
            }
            else
            {
                onInputFocusChanged?.Invoke(false);
                onSetActive?.Invoke(false);
            }
        }

        public static void ExecuteCommand(string _strLine)
        {
            if (!bIsActive)
            {
                Debug.Log("The console is closed.");
                return;
            }
            string strLine = _strLine.Trim();
            Debug.Log("> " + strLine);
            if (strLine.Equals("help", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var entry in s_liCommands)
                    Debug.Log(entry.strName + " - " + entry.strDescription);
                return;
            }

            var command = s_liCommands
                .Where(x => strLine.StartsWith(x.strName, StringComparison.OrdinalIgnoreCase)
                    && (strLine.Length == x.strName.Length || strLine[x.strName.Length] == ' '))
                .OrderByDescending(x => x.strName.Length)
                .FirstOrDefault();
            if (command.method == null)
            {
                Debug.LogError($"Unknown command '{strLine.Split(' ')[0]}'");
                return;
            }

            string[] arArguments = strLine.Substring(command.strName.Length).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            ParameterInfo[] arParameters = command.method.GetParameters();
            int iRequired = arParameters.Count(x => !x.IsOptional);
            if (arArguments.Length < iRequired || arArguments.Length > arParameters.Length)
            {
                string strCount = iRequired == arParameters.Length ? iRequired.ToString() : iRequired + " to " + arParameters.Length;
                Debug.LogError($"{command.strName} expects {strCount} parameters, got {arArguments.Length}");
                return;
            }

            object[] arValues = new object[arParameters.Length];
            for (int i = 0; i < arParameters.Length; i++)
            {
                if (i >= arArguments.Length)
                {
                    arValues[i] = arParameters[i].DefaultValue;
                    continue;
                }
                arValues[i] = ConvertArgument(arArguments[i], arParameters[i].ParameterType);
                if (arValues[i] == null)
                {
                    Debug.LogError($"Cannot convert '{arArguments[i]}' to {arParameters[i].ParameterType.Name}");
                    return;
                }
            }

            try
            {
                command.method.Invoke(command.target, arValues);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
        }

        private static object ConvertArgument(string _strValue, Type _type)
        {
            if (_type == typeof(string))
                return _strValue;
            if (_type == typeof(int) && int.TryParse(_strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int iValue))
                return iValue;
            if (_type == typeof(float) && float.TryParse(_strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float fValue))
                return fValue;
            if (_type == typeof(bool) && bool.TryParse(_strValue, out bool bValue))
                return bValue;
            string strEnumName = _type.IsEnum ? Enum.GetNames(_type).FirstOrDefault(x => x.Equals(_strValue, StringComparison.OrdinalIgnoreCase)) : null;
            return strEnumName == null ? null : Enum.Parse(_type, strEnumName);
        }
    }
}
