using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Behaviors
{
    /// <summary>
    /// Clase por medio de un BindableProperty que expone métodos para validar un campos y que el mismo tenga la longitud máxima y mínima configurada
    /// </summary>
    public class BehaviorEntryValidator : Behavior<Entry>
    {
        #region Miembros

        /// <summary>
        /// Defaults to empty text and is set only from within the behavior.
        /// </summary>
        private static readonly BindableProperty InformationalMessageProperty = BindableProperty.Create("InformationalMessage", typeof(string), typeof(BehaviorEntryValidator), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Read-only bindable with OneWayToSource default, so a binding pushes IsValid out to its
        /// source.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(BehaviorEntryValidator), false, BindingMode.OneWayToSource);
        #endregion Miembros

        #region Propiedades

        /// <summary>
        /// Propiedad que sirve para exponer el mensaje informativo
        /// </summary>
        public string InformationalMessage
        {
            get { return (string)GetValue(InformationalMessageProperty); }
            protected set { SetValue(InformationalMessageProperty, value); }
        }

        /// <summary>
        /// Propiedad que nos expone si un campo es valido
        /// </summary>
        public bool IsValid
        {
            // Read through the key's public property; only the key, kept private, can write it.
            get { return (bool)GetValue(IsValidPropertyKey.BindableProperty); }
            protected set { SetValue(IsValidPropertyKey, value); }
        }

        /// <summary>
        /// Propiedad Descripción del Campo a Validar
        /// </summary>
        public string DescripcionCampo { get; set; }

        /// <summary>
        /// Propiedad que permite ingresar la expresión regular del campo a validar
        /// </summary>
        public string RegularExpression { get; set; }

        /// <summary>
        /// Propiedad que permite ingresar la longitud mínima del campo a validar
        /// </summary>
        public int MinimumLength { get; set; }

        /// <summary>
        /// Propiedad que permite ingresar la longitud máxima del campo a validar
        /// </summary>
        public int MaximumLength { get; set; }

        /// <summary>
        /// Propiedad que configura el color del entry en caso de estar valido
        /// </summary>
        public Color ValidFieldColor { get; set; }

        /// <summary>
        /// Propiedad que configura el color del entry en caso de no estar relleno de manera correcta
        /// </summary>
        public Color InvalidFieldColor { get; set; }

        #endregion Propiedades

        #region Métodos protegidos

        /// <summary>
        /// Método para configurar cuando se adjunta el BindableProperty
        /// </summary>
        /// <param name="bindable">Entry que se le adjuntara el BindableProperty</param>
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);

            bindable.TextChanged += OnEntryTextChanged;
        }

        /// <summary>
        /// Método para configurar cuando se desadjunta el BindableProperty
        /// </summary>
        /// <param name="bindable">Entry que se le adjuntara el BindableProperty</param>
        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.TextChanged -= OnEntryTextChanged;
        }

        /// <summary>
        /// Método para exponer el evento del entry para cuando se cambie el valor del mismo
        /// </summary>
        /// <param name="sender">Control que se le esta aplicando el BindableProperty</param>
        /// <param name="e">Argumentos del evento que se ha disparado</param>
        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;

            string textEntry = entry.Text;

            // default(Color) serves as the "not set" marker. A colour explicitly set to that value
            // is also replaced with green or dark red on the first text change.
            if (this.ValidFieldColor == default(Color))
            {
                this.ValidFieldColor = Color.Green;
            }

            if (this.InvalidFieldColor == default(Color))
            {
                this.InvalidFieldColor = Color.DarkRed;
            }

            if (!string.IsNullOrEmpty(textEntry))
            {
                // The expression is checked first; length limits are tested only when it matched,
                // so a failed pattern reports "Campo incorrecto" and no length message.
                if (!string.IsNullOrEmpty(this.RegularExpression))
                {
                    if (Regex.IsMatch(textEntry, this.RegularExpression))
                    {
                        this.IsValid = true;
                    }
                    else
                    {
                        this.InformationalMessage = "* Campo incorrecto.";
                        this.IsValid = false;
                    }
                }
                else
                {
                    this.IsValid = true;
                }

                if (this.IsValid)
                {
                    // Zero or a negative value disables the limit.
                    if (this.MinimumLength > 0 && textEntry.Length < this.MinimumLength)
                    {
                        this.IsValid = false;

                        this.InformationalMessage = $"* Longitud mínima permitida, {this.MinimumLength} caracteres";
                    }

                    // When both limits fail, which needs MinimumLength above MaximumLength, the
                    // maximum message overwrites the minimum one.
                    if (this.MaximumLength > 0 && textEntry.Length > this.MaximumLength)
                    {
                        this.IsValid = false;

                        this.InformationalMessage = $"* Longitud máxima permitida, {this.MaximumLength} caracteres";
                    }
                }
            }
            else
            {
                this.IsValid = false;

                // DescripcionCampo must be set; when null, ToLower throws. Focus keeps the cursor
                // in the empty field.
                this.InformationalMessage = $"*El campo {DescripcionCampo.ToLower()} es obligatorio";

                entry.Focus();
            }

            // A message is sent on every text change, not only when validity flips, with this
            // behavior as sender.
            if (!this.IsValid)
            {
                entry.TextColor = this.InvalidFieldColor;

                MessagingCenter.Send<BehaviorEntryValidator>(this, "NotIsValid");
            }
            else
            {
                // Clearing on success stops an earlier error text from staying visible.
                this.InformationalMessage = string.Empty;

                entry.TextColor = this.ValidFieldColor;

                MessagingCenter.Send<BehaviorEntryValidator>(this, "IsValid");
            }
        }

        #endregion Métodos protegidos
    }
}
