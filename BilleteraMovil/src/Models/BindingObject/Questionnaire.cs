using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Pregunta del cuestionario de validación de identidad.
    /// </summary>
    public class Question
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public ObservableCollection<Answer> Answers { get; set; }
        public int HeightRequestControl => 50 + 45 * (Answers?.Count ?? 0);
    }

    /// <summary>
    /// Respuesta posible de una pregunta.
    /// </summary>
    public class Answer
    {
        public string Id { get; set; }
        public string IdQuestion { get; set; }
        public string Description { get; set; }
        public ICommand SelectItemCommand { get; set; }
    }

    /// <summary>
    /// Respuestas elegidas, por pregunta, de un cuestionario.
    /// </summary>
    public class QuestionnaireAnswers
    {
        public string IdQuestionnaire { get; set; }
        public Dictionary<string, string> AnswerByQuestion { get; set; }
    }
}
